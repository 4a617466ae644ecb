// Stands in for Rewired (Guavaman's input manager): players 0-3 with actions read by id or name. Player 0 owns the
// keyboard; there are no joysticks until input arrives for a player that has no usable controller.
//
// Host API (call between frames; ACTION is a name of the table below ("Submit", "Move_Horizontal"...) or its id):
//   bool ReInput.HostPress(string action, int player = 0)             button down during the next frame only
//   bool ReInput.HostAxis(string action, float value, int player = 0) axis value, held until changed
//   void ReInput.HostReset()                                          start state again (for a scene reset / test)
// Both return false for an unknown action or player. The input comes from the player's keyboard while it has one
// with its keyboard maps enabled, else from its first joystick; a player with neither gets a new joystick first
// (as a pad plugged in for that player), so Controller.type tells the game which device was used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public class Controller
    {
        public ControllerType type { get; }

        internal Controller(ControllerType type) { this.type = type; }
    }

    public class Joystick : Controller
    {
        internal Joystick() : base(ControllerType.Joystick) { }
    }

    public static class ReInput
    {
        // Action ids as the game uses them (BaseScreenManager.ButtonActions/AxisActions) and the names it reads
        // ("Move Horizontal"...); names are matched without spaces or underscores, in any case.
        private static readonly Dictionary<string, int> actionIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "MoveHorizontal", 0 }, { "MoveVertical", 1 }, { "FireHorizontal", 2 }, { "FireVertical", 3 },
            { "PauseResume", 6 }, { "Horizontal", 7 }, { "Vertical", 8 }, { "Submit", 9 }, { "Cancel", 10 },
            { "OpenOptions", 13 }, { "EnterNewPlayer", 14 }, { "OpenCredits", 15 }, { "ExitToMenu", 16 }
        };

        internal static readonly Controller keyboard = new Controller(ControllerType.Keyboard);

        public static PlayerHelper players { get; private set; }
        public static ControllerHelper controllers { get; private set; }

        static ReInput() { HostReset(); }

        public static void HostReset()
        {
            players = new PlayerHelper();
            controllers = new ControllerHelper();
            players.Players[0].controllers.hasKeyboard = true;
        }

        public static bool HostPress(string action, int player = 0)
        {
            Player p = players.GetPlayer(player);
            int id;
            if (p == null || !TryGetActionId(action, out id))
                return false;
            p.downFrame[id] = Time.frameCount;
            p.Touch();
            return true;
        }

        public static bool HostAxis(string action, float value, int player = 0)
        {
            Player p = players.GetPlayer(player);
            int id;
            if (p == null || !TryGetActionId(action, out id))
                return false;
            p.axes[id] = Mathf.Clamp(value, -1f, 1f);
            if (value != 0f)
                p.Touch();
            return true;
        }

        internal static bool TryGetActionId(string action, out int id)
        {
            if (action == null) { id = -1; return false; }
            return actionIds.TryGetValue(action.Replace(" ", "").Replace("_", ""), out id) || int.TryParse(action, out id);
        }

        public sealed class PlayerHelper
        {
            private readonly List<Player> list = new List<Player>();

            internal PlayerHelper()
            {
                for (int i = 0; i < 4; i++)
                    list.Add(new Player(i));
            }

            public IList<Player> Players { get { return list.AsReadOnly(); } }

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < list.Count ? list[playerId] : null;
            }
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            internal Controller lastActive;

            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }

            public Controller GetLastActiveController() { return lastActive; }
        }
    }

    public class Player
    {
        internal readonly Dictionary<int, int> downFrame = new Dictionary<int, int>();
        internal readonly Dictionary<int, float> axes = new Dictionary<int, float>();

        public int id { get; }
        public ControllerHelper controllers { get; }

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        public bool GetButtonDown(int actionId)
        {
            int frame;
            return downFrame.TryGetValue(actionId, out frame) && frame == Time.frameCount;
        }

        public bool GetButtonDown(string actionName)
        {
            int id;
            return ReInput.TryGetActionId(actionName, out id) && GetButtonDown(id);
        }

        public float GetAxis(int actionId)
        {
            float v;
            return axes.TryGetValue(actionId, out v) ? v : 0f;
        }

        public float GetAxis(string actionName)
        {
            int id;
            return ReInput.TryGetActionId(actionName, out id) ? GetAxis(id) : 0f;
        }

        // The controller the host's input comes from (see the top of the file).
        internal void Touch()
        {
            Controller c;
            if (controllers.hasKeyboard && controllers.KeyboardMapsEnabled())
                c = ReInput.keyboard;
            else
            {
                if (controllers.joysticks.Count == 0)
                {
                    Joystick j = new Joystick();
                    ReInput.controllers.joysticks.Add(j);
                    controllers.joysticks.Add(j);
                }
                c = controllers.joysticks[0];
            }
            controllers.lastActive = c;
            ReInput.controllers.lastActive = c;
        }

        public sealed class ControllerHelper
        {
            private readonly Player owner;
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            internal bool hasKeyboard;
            internal Controller lastActive;

            internal ControllerHelper(Player owner)
            {
                this.owner = owner;
                maps = new MapHelper();
            }

            public MapHelper maps { get; }
            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int joystickCount { get { return joysticks.Count; } }

            public Controller GetLastActiveController() { return lastActive; }

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (controller.type == ControllerType.Keyboard) { hasKeyboard = true; return; }
                Joystick j = controller as Joystick;
                if (j == null)
                    return;
                if (removeFromOtherPlayers)
                    foreach (Player p in ReInput.players.Players)
                        if (p != owner)
                            p.controllers.joysticks.Remove(j);
                if (!joysticks.Contains(j))
                    joysticks.Add(j);
            }

            // Removes the joysticks; the keyboard and mouse assignment stays.
            public void ClearAllControllers()
            {
                joysticks.Clear();
                if (lastActive is Joystick)
                    lastActive = null;
            }

            internal bool KeyboardMapsEnabled()
            {
                foreach (KeyValuePair<(ControllerType, int), bool> m in maps.enabled)
                    if (m.Key.Item1 == ControllerType.Keyboard && !m.Value)
                        return false;
                return true;
            }
        }

        // Maps are enabled unless switched off; the keyboard feeds a player only while none of its keyboard maps is off.
        public sealed class MapHelper
        {
            internal readonly Dictionary<(ControllerType, int), bool> enabled = new Dictionary<(ControllerType, int), bool>();

            public void SetMapsEnabled(bool state, ControllerType controllerType, int categoryId)
            {
                enabled[(controllerType, categoryId)] = state;
            }
        }
    }
}
