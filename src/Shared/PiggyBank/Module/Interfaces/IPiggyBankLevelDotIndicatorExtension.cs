/*
 * Plays a named animation and returns the resulting TrackEntry.
 */
using Spine;

namespace Shared.PiggyBank.Module.Interfaces
{
    public interface IPiggyBankLevelDotIndicatorExtension
    {
        TrackEntry PlayAnimation(string animationName);
    }
}
