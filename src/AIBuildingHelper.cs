/*
 * Static building helpers for AI units: the lookup returns 0 for any type list, and garrisoning
 * changes nothing.
 */
using System.Collections.Generic;
using Gameplay.Unit;
using UnityEngine;
using cfg;
using Framework;

using Gameplay.Character;
using Gameplay.AI;

public static class AIBuildingHelper
{
    public static uint FindCanEnterBuilding(List<int> buildingsType)
    {
        return 0;
    }

    public static void GarrisonBuilding(GameUnit owner)
    {
    }
}
