using Shared.PiggyBank.Module.Interfaces;
using UnityEngine;

namespace VelviNia.PuzzleGame.PiggyBank.UI
{
    /// <summary>
    /// Shows coins going into the piggy bank by playing its animation.
    /// </summary>
    public class PiggyBankCollector : MonoBehaviour, IPiggyBankCollector
    {
        [SerializeField]
        private SkeletonAnimation spine;

        [SerializeField]
        private string activateAnimation;

        public void Activate()
        {
            Activate(activateAnimation);
        }

        public void Activate(string animationName)
        {
            gameObject.SetActive(true);
            spine.PlayAnimation(0, animationName);
        }
    }
}
