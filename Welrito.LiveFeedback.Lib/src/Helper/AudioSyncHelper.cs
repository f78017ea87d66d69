/*
 * Starts several audio players at one shared point on the first non-null player's device clock so
 * they begin together; null entries are dropped and an empty set does nothing.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib.Api;


namespace Welrito.LiveFeedback.Lib.Helper;

public static class AudioSyncHelper
{
   

    private const double StartTimeDelay = 0.05;

    private const double FingerSyncDeviceReactionCorrection = 0.1;

    public static async Task PlayMultiplePlayersAsync(CancellationToken cancellationToken = default, params IAudioPlayer[] audioPlayersToStart)
    {
        var givenPlayers = audioPlayersToStart.Where(player => player != null).ToList();

        if (givenPlayers.Count == 0)
        {
            return;
        }

        // Every player gets the same absolute start time from the first player's clock plus a
        // lead, here 0.1 s, so the start lies ahead of now.
        var startTimeInSec = givenPlayers.First().GetDeviceCurrentTime();
        await Task.WhenAll(givenPlayers.Select<IAudioPlayer, Task>(player => player.PlayAsync(startTimeInSec + FingerSyncDeviceReactionCorrection, cancellationToken)).ToArray());
    }

    public static void StartMultiplePlayers(params IAudioPlayer[] audioPlayersToStart)
    {

        var givenPlayers = audioPlayersToStart.Where(player =>  player != null).ToList();

        if (givenPlayers.Count == 0)
        {
            return;
        }

        var startTimeInSec = givenPlayers.First().GetDeviceCurrentTime();

        foreach (var player in givenPlayers)
        {
            // Start is called on each player in turn; the shared 0.05 s lead keeps them aligned.
            player.Start(startTimeInSec + StartTimeDelay);
        }
    }
}
