/*
 * Struct wrapping a list of GoalData; struct copies share the same list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Nordedor.Framework.Goals
{
    public struct DailyGoalsData
    {
        public List<GoalData> Data;
    }
}
