/*
 * Pairs a character with the world-space points of a road line.
 */
using System.Collections.Generic;
using Gameplay.Character;
using UnityEngine;

namespace Gameplay.Area
{
    public class EventDataRoadLine
    {
        public UnitCharacter owner;
        public List<Vector3> pointList;
    }
}
