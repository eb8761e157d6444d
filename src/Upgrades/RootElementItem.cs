/*
 * A serializable pair of an upgrade key and a level, for editing in the Inspector.
 */
using UnityEngine;
using System;
using Upgrades;

namespace Upgrades
{
        [Serializable]
        public class RootElementItem
        {
                public UpgradeKey rootElementKey;
                public int rootElementLevel;
        }
}
