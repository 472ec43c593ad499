/*
 * Wraps a scene object: it derives a numeric Id from the object's name, holds an index set from
 * outside, and sets the sorting order of its MeshRenderer.
 */
using RaldeNix.Extensions;
using UnityEngine;

public class Element : MonoBehaviour
{

    /// <summary>
    /// int.MinValue marks "not yet computed". Id is worked out on first read and cached, so later
    /// renames are not reflected.
    /// </summary>
    int id = int.MinValue;
    public int Id
    {
        get
        {
            if (id == int.MinValue)
            {
                if (Name.HasChar('_'))
                {
                    string[] strings = Name.Split('_');
                    // The text before the first underscore is converted and then increased by one:
                    // "3_foo" gives 4 if ToInt yields 3. The underscore is checked before the
                    // hyphen.
                    id = strings[0].ToInt(int.MinValue) + 1;
                }
                else if (Name.HasChar('-'))
                {
                    string[] strings = Name.Split('-');
                    id = strings[0].ToInt(int.MinValue) + 1;
                }
                else
                {
                    // When the name has no separator, the whole name is converted with a fallback
                    // of 0.
                    id = Name.ToInt(0) + 1;
                }
            }
            return id;
        }
    }
    public string Name { get { return transform.name; } }
    public Transform Transform { get { return transform; } }
    public int Int_Index { get; private set; }

    private MeshRenderer renderer;

    public MeshRenderer MeshRenderer
    {
        get
        {
            // Unity's equality treats a destroyed component as null, so it is fetched again.
            // Without a MeshRenderer this stays null, and SetRenderOrder does nothing.
            if (renderer == null)
                renderer = GetComponent<MeshRenderer>();
            return renderer;
        }
    }

    void Start()
    {

    }

    public void SetRenderOrder(int order = 0)
    {
        if (MeshRenderer != null)
        {
            // The order is written only when it differs.
            if (MeshRenderer.sortingOrder != order)
                MeshRenderer.sortingOrder = order;
        }
    }

    public void FnSetIndex(int index)
    {
        Int_Index = index;
    }
}
