// Stand-in for the IAP inventory plug-in: one currency balance of the player.
using Digicrafts.IAP.Pro;

namespace Digicrafts.IAP.Pro.Core
{
    /// <summary>
    /// A currency balance kept by <see cref="IAPInventoryManager"/>. It only goes down, through
    /// <see cref="Consume"/>; tests alone set it, through <see cref="SetBalanceForTests"/>.
    /// </summary>
    public class IAPCurrency
    {
        private readonly IAPInventoryManager owner;
        private int balance;

        internal IAPCurrency(IAPInventoryManager owner, string id, int balance)
        {
            this.owner = owner;
            Id = id;
            this.balance = balance;
        }

        internal string Id { get; private set; }

        /// <summary>The current balance.</summary>
        public int Balance
        {
            get { return balance; }
        }

        /// <summary>
        /// Takes <paramref name="amount"/> from the balance and saves, when the balance covers it;
        /// otherwise returns false and changes nothing. The stand-in has no listeners, so
        /// <paramref name="notify"/> changes nothing.
        /// </summary>
        public bool Consume(int amount, bool notify)
        {
            if (amount > balance)
            {
                return false;
            }
            balance -= amount;
            owner.Save();
            return true;
        }

        /// <summary>
        /// Sets the balance and saves. Only tests call this: the store stand-in grants nothing.
        /// </summary>
        public void SetBalanceForTests(int value)
        {
            balance = value;
            owner.Save();
        }
    }
}
