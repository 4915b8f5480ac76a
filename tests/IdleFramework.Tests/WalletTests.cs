/*
 * Checks that SetBalance, AddCash and SubstractCash each change the balance and each call
 * onBallanceChanged once: 1500 + 700 − 200 = 2000 after three callbacks.
 */
using IdleEngine.HMath;
using NUnit.Framework;

namespace IdleEngine.Tests
{
    public class WalletTests
    {
        [Test]
        public void ChangesBalanceAndCallsBackOnEach()
        {
            Wallet wallet = new Wallet();
            int changes = 0;
            wallet.onBallanceChanged = () => changes++;

            wallet.SetBalance(new HInt(1500));
            wallet.AddCash(new HInt(700));
            wallet.SubstractCash(new HInt(200));

            Assert.AreEqual(new HInt(2000), wallet.GetBallance());
            Assert.AreEqual(3, changes);
        }
    }
}
