/*
 * Collector that is activated with an animation name.
 */
namespace Shared.PiggyBank.Module.Interfaces
{
    public interface IPiggyBankCollector
    {
        void Activate(string animationName);
    }
}
