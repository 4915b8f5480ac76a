/*
 * Holds an HInt balance and calls onBallanceChanged after each change through SetBalance, AddCash
 * or SubstractCash.
 */
using IdleEngine.HMath;
using System;
using UnityEngine;

namespace IdleEngine
{
    [Serializable]
    public class Wallet
    {
        [SerializeField]
        private HInt cash;

        public delegate void OnBallanceChanged();
        public OnBallanceChanged onBallanceChanged;

        public Wallet()
        {
            cash = new HInt(0);
        }

        public void SetBalance(HInt balance)
        {
            cash = balance;
            NotifyBallanceChanged();
        }

        public HInt GetBallance()
        {
            return cash;
        }

        public void SubstractCash(HInt amount)
        {
            // HInt subtraction makes the balance negative when amount exceeds it.
            cash -= amount;

            NotifyBallanceChanged();
        }

        public void AddCash(HInt amount)
        {
            cash += amount;
            NotifyBallanceChanged();
        }

        private void NotifyBallanceChanged()
        {
            // The null check lets changes happen with no subscribers.
            if (onBallanceChanged != null)
                onBallanceChanged();
        }
        
    }
}
