/*
 * Runs an offline-earnings round trip outside Unity. It seeds a wallet with 15.5M and starts an
 * OfflineTimer by sending Unity's lifecycle messages through reflection. It then fakes two seconds
 * without focus and pays 1,000,000 for each second the timer reports away. Finally it quits, waits
 * a second and launches a second timer on the same wallet.
 */
using System;
using System.Reflection;
using System.Threading;
using IdleEngine.HMath;

namespace IdleEngine.Examples
{
    // Plays Unity's part: creates the OfflineTimer and sends its messages by name, as the engine does.
    public static class Program
    {
        private static readonly HInt EarningsPerSecond = new HInt(1000000);

        public static void Main()
        {
            Wallet wallet = new Wallet();
            wallet.SetBalance(new HInt(15500000));
            Console.WriteLine("Balance: " + wallet.GetBallance().Repr());

            OfflineTimer timer = Launch(wallet);
            Send(timer, "OnApplicationFocus", false);
            Thread.Sleep(2000);
            Send(timer, "OnApplicationFocus", true);

            Send(timer, "OnApplicationQuit");
            Thread.Sleep(1000);
            Launch(wallet);
        }

        private static OfflineTimer Launch(Wallet wallet)
        {
            OfflineTimer timer = new OfflineTimer();
            Send(timer, "Awake");
            // The listener is attached between Awake and OnEnable, so a report raised during
            // OnEnable already has someone to hear it.
            timer.OnOfflineModeFinished.AddListener(delta =>
            {
                // About 2.0 s away adds about 2,000,000, so a balance of 15.5M shows as roughly
                // 17.5M.
                wallet.AddCash(EarningsPerSecond * delta.TotalSeconds);
                Console.WriteLine("Away for {0:0.0} s, balance: {1}", delta.TotalSeconds, wallet.GetBallance().Repr());
                timer.MarkOfflineModeExpended();
            });
            Send(timer, "OnEnable");
            return timer;
        }

        private static void Send(OfflineTimer timer, string message, params object[] args)
        {
            typeof(OfflineTimer).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timer, args);
        }
    }
}
