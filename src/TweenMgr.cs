/*
 * Keeps a registry of DOTween sequences created through NewSequence so they can be paused, resumed
 * or killed together. Each sequence removes itself from the registry when killed.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TweenMgr
{
    private List<Sequence> seqList = new List<Sequence>();

    private bool _Stop = false;
    public bool Stop { get => _Stop; }

    public Sequence NewSequence()
    {
        var seq = DOTween.Sequence();

        // onKill, not onComplete: it also runs when the sequence is killed elsewhere, and callers set
        // their own OnComplete, which replaces onComplete.
        seq.onKill += () => {
            seqList.Remove(seq);
        };
        seqList.Add(seq);
        return seq;
    }


    public void CleanupAllSequence()
    {
        // Iterates a copy because Kill fires the onKill handler, which removes the sequence from
        // seqList during the loop.
        foreach (var seq in seqList.ToArray())
        {
            seq.Kill();
        }
        seqList = new List<Sequence>();
    }
    public void PauseAllSequence()
    {
        foreach (var seq in seqList.ToArray())
        {
            seq.Pause();
        }
    }
    public void PlayAllSequence()
    {
        foreach (var seq in seqList.ToArray())
        {
            seq.Play();
        }
    }

    public int SequenceCount()
    {
        return seqList.Count;
    }

    /// <summary>
    /// Only stores the value returned by Stop; nothing in this class reads it.
    /// </summary>
    public void SetStop(bool stop)
    {
        _Stop = stop;
    }
}
