// Stand-in for the engine maker's ad SDK: no ad network is reached. Once initialised with a game
// id every placement is ready; showing one prints it and reports it as watched to the end.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
        internal string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback callback = null)
        {
            System.Console.WriteLine("[ad] " + placementId + " shown");
            callback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        internal static string gameId;

        public static void Initialize(string gameId, bool testMode) => Monetization.gameId = gameId;

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(gameId);

        public static PlacementContent GetPlacementContent(string placementId)
            => IsReady(placementId) ? new ShowAdPlacementContent { placementId = placementId } : null;
    }
}
