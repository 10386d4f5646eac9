/*
 * Orients this object and assigns it a lane from its X position when it starts, then tracks the
 * solid traffic colliders inside its trigger box. Trigger enter and exit events add and remove
 * colliders, Update drops entries whose objects were destroyed, and isBusyNow reports whether any
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcMaker : PropertyAccessor
{
    //============================
    //Public var
    public int direction = 1;
    public bool _isBusyNow;
    public int laneIndex;
    public BoxCollider triggerCollider;
    public List<Collider> triggerInList = new List<Collider>();
    public float width= 3.5f;

    void Start()
    {
        triggerCollider = this.gameObject.GetComponent<BoxCollider>();
        if (triggerCollider != null)
            width = triggerCollider.size.x;
        // On a bidirectional road, an X below zero faces backward; an X of exactly zero faces
        // forward.
        if (DataConfigure.Singleton().currentRoadType == RoadType.Bidirection
            && XPosition < 0)
        {
            direction = - 1;//for Bi-directional Traffic
        }
        else
        {
            direction = 1;
        }
        MyTransform.forward = (Vector3.forward * direction);

        //Must set in Starting State! This can detemine NPC car lane index 
        if (XPosition > ConstDataConfigure.LaneWidth)
        {
            laneIndex = 3;
        }
        else if (XPosition > 0)
        {
            laneIndex = 1;
        }
        else if (XPosition > -ConstDataConfigure.LaneWidth)
        {
            laneIndex = -1;
        }
        else
        {
            laneIndex = -3;
        }
    }


    void Update()
    {
        // Iterating backward keeps RemoveAt from shifting entries that have not been checked yet.
        for (int i = triggerInList.Count - 1; i >= 0; i--)
        {
            if (triggerInList[i] == null)
                triggerInList.RemoveAt(i);
        }
    }

    public bool isBusyNow
    {
        get
        {
            if (triggerInList.Count > 0)
                _isBusyNow = true;
            else
                _isBusyNow = false;
            return _isBusyNow;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders that are themselves triggers are ignored, so only solid traffic bodies mark
        // the box busy.
        if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
            triggerInList.Add(other);


    }

    void OnTriggerExit(Collider other)
    {
        if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
            triggerInList.Remove(other);
    }
}
