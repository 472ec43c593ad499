/*
 * Declares a class in the Tools namespace that has no fields or methods.
 */
using UnityEngine;

namespace RaldeNix.Tools
{
    public class SerializableDictionary
    {

    }
}
