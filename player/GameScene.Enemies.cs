// GameScene: the enemies part.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void BuildEnemies()
    {
    }
}
