/*
 * Shows a localized extra-move message, waits two seconds while it displays, then grants the
 * session one extra move.
 */
using System.Collections;
using System.Collections.Generic;
using ECS;
using Fibers;
using UnityEngine;

public class BoosterLogicExtraMoves : BoosterLogic
{
    public override IEnumerator Logic(InventoryItem boosterId, BoosterView view, LevelSimulation simulation, Transform boardRoot, LevelSession session)
    {
        EffectPool.Instance.SpawnEffect("GameMessage", Vector3.zero, this.gameObject.layer, L.Get("Extra move"));

        yield return FiberHelper.Wait(2f);

        session.AddExtraMoves(1);
    }
}
