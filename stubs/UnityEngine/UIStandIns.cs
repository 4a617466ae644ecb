// The reset of the UI and third-party stand-ins' static state (input, selection, test switches, in-memory
// services), for EngineLoop.Reset() and tests.
namespace UnityEngine
{
    public static class UIStandIns
    {
        public static void Reset()
        {
            EventSystems.EventSystem.current = null;
            Rewired.ReInput.HostReset();
            Advertisements.Advertisement.Reset();
            UM_InAppPurchaseManager.Reset();
            UM_GameServiceManager.Reset();
            Leaderboards_UM.Reset();
        }
    }
}
