/*
 * Grants piggy bank rewards: content given as an int, and offer items as item amounts.
 */
using System.Collections.Generic;

namespace Shared.PiggyBank.Module.Interfaces
{
    public interface IItemsProvider
    {
        void GiveContentToPlayer(int content);
        void GiveOfferItemsToPlayer(List<ItemAmount> items);
    }
}
