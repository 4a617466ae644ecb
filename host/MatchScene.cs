// The survival and local multiplayer matches (CSurvivalSPLevelManager and its rule objects) in the level scenes: what the
// level and HUD scenes hold for them beyond the story's (spawn points a player, "Player N lost").
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class MatchScene
    {
        public static void Register()
        {
            if (LevelScene.LevelHooks.Contains(BuildMatch)) return;
            LevelScene.LevelHooks.Add(BuildMatch);
            LevelScene.HudHooks.Add(hud =>
            {
                GameObject lost = hud.GetComponent<CHud>().LabelPlayerLoses.gameObject;
                if (lost.GetComponent<TweenPosition>() == null) lost.AddComponent<TweenPosition>();
            });
        }

        static void BuildMatch(GameObject managers)
        {
            // A multiplayer level's four hero spawn points, one a player, in a row across the arena's middle
            if (!CoreSingleton.instance.matchConfiguration.isMultiplayer()) return;
            FieldInfo f = typeof(CHeroManager).GetField("HeroSpawnZones", BindingFlags.Instance | BindingFlags.NonPublic);
            Type t = f.FieldType.GetElementType();
            Array zones = Array.CreateInstance(t, 4);
            for (int i = 0; i < 4; i++)
            {
                object z = Activator.CreateInstance(t);
                t.GetField("Position").SetValue(z, new Vector3(6f * i - 9f, 0f, 0f));
                zones.SetValue(z, i);
            }
            f.SetValue(managers.GetComponent<CHeroManager>(), zones);
        }
    }
}
