/*
 * Spawns one afterburner prefab instance under each given container and sends ON, OFF or BOOST to
 * all of them together. Build must run first, because it creates both the array and the queue list
 * that the other methods use. AddToQueue applies its type right away. UpdateQueue drains queued
 * entries, applying each type and keeping the last entry's time in _timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfterburnerController
{
    private Afterburner[] _afterburners;


    private List<Queue> _queue;

    private float _timer;


    public void Build(Transform prefab, Transform[] containers)
    {
        _queue = new List<Queue>();
        _afterburners = new Afterburner[containers.Length];

        for (var i = 0; i < containers.Length; i++)
        {
            var g = GameObject.Instantiate(prefab) as Transform;
            g.parent = containers[i];
            g.localPosition = Vector3.zero;

            _afterburners[i] = g.GetComponent<Afterburner>();
            // When a container has a parent, that parent is set to a fixed uniform scale. If
            // several containers share a parent, it is simply set again.
            if (containers[i].parent != null) containers[i].parent.localScale = Vector3.one * 5.747f;
        }
    }


    public void UpdateQueue()
    {
        // Entries come off the front of the list, so they are applied in the order they were
        // added.
        while (_queue.Count > 0)
        {
            var q = _queue[0];
            _queue.RemoveAt(0);
            ChangeType(q.type);
            _timer = q.time;
        }
    }


    public void AddToQueue(TYPE type, float time)
    {
        ChangeType(type);
    }


    private void ChangeType(TYPE type)
    {
        switch (type)
        {
            case TYPE.ON:
                for (var i = 0; i < _afterburners.Length; i++)
                    _afterburners[i].TurnOn();
                break;
            case TYPE.OFF:
                for (var i = 0; i < _afterburners.Length; i++)
                    _afterburners[i].TurnOff();
                break;
            case TYPE.BOOST:
                for (var i = 0; i < _afterburners.Length; i++)
                    _afterburners[i].Boost();
                break;
        }
    }

    public void ClearQueue()
    {
        _queue.Clear();
    }

    public enum TYPE
    {
        ON,
        OFF,
        BOOST
    }


    public class Queue
    {
        public TYPE type;
        public float time;
    }
}
