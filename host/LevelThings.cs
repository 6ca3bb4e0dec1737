using System.Collections.Generic;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
    // The level's enemies and ally, hazards and collectibles, placed as LevelScene's comment says.
    public static partial class LevelScene
    {
        static void Enemies()
        {
        }

        static void Hazards()
        {
        }

        static void Collectibles()
        {
        }
    }
}
