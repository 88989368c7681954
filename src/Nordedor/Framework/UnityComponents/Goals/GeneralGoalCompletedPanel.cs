/*
 * Runs a reward-box reveal. On enable, the box snaps back to local x 0, its Animator gets the Land
 * trigger, and the open button is scheduled through Execute to reappear after 0.6 s. Open fires
 * the Open trigger and hides the button. Uncover then emits one particle per reward, slides the
 * box away, and lays out the rewards. Init must supply the reward list before Uncover runs. The
 * file also declares a stackable decorator attribute.
 */
using DG.Tweening;
using Nordedor.Framework.Achievements.Goals;
using Nordedor.Framework.Achievements.Rewards.ScriptableObjects;
using Nordedor.Framework.ClientLoggingFramework;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.UserProfile;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Nordedor.Framework.UnityComponents.Goals
{
    public class RewardBoxPanel : MonoBehaviour
    {
        public Animator _BoxAnimator;
        public ParticleSystem _RewadrdSpawnPArticles;
        public RewardLayout _RewardLayout;
        public Button _OpenButon;

        private System.Collections.Generic.List<RewardAmount> rewards;

        public void Init(System.Collections.Generic.List<RewardAmount> rewards)
        {
            this.rewards = rewards;
        }

        private void OnEnable()
        {
            _OpenButon.gameObject.Deactivate();
            AnimateContainer();
        }

        private void AnimateContainer()
        {
            // Clearing here removes rewards laid out during an earlier showing before the box
            // lands again.
            _RewardLayout.Clear();
            
            // A zero-length tween snaps the box back to x 0, undoing the -400 slide from Uncover.
            _BoxAnimator.transform.DOLocalMoveX(0, 0);
            _BoxAnimator.SetTrigger("Land");
            this.Execute( () =>
            {
                _OpenButon.gameObject.Activate();
            }, 0.6f);
        }

        public void Open()
        {
            _BoxAnimator.SetTrigger("Open");
            _OpenButon.gameObject.Deactivate();
        }

        public void Uncover()
        {
            Log.Debug("Uncover");
            // Emissions are spread over one second, so with 4 rewards the particles go out at 0,
            // 0.25, 0.5 and 0.75 s; with no rewards the loop does nothing.
            float scale = 1f / rewards.Count;
            
            for (int i = 0; i < rewards.Count; i++)
            {
                if (i == 0)
                {
                    _RewadrdSpawnPArticles.Emit(1);
                }
                else
                {
                    this.Execute(() =>
                    {
                        _RewadrdSpawnPArticles.Emit(1);
                    }, i * scale);
                }
            }
            
            // At 1 s, after the last emission, the box slides left over 0.2 s and then plays Hide;
            // the rewards spawn at 1.5 s, once the box is gone.
            this.Execute(() =>
            {
                _BoxAnimator.transform.DOLocalMoveX(-400, 0.2f).OnComplete(() =>
                {
                    _BoxAnimator.SetTrigger("Hide");
                });
            }, 1f);

            this.Execute(() =>
            {
                _RewardLayout.SpawnRewards(rewards);
            }, 1.5f);
        }
    }
    
    public class ArrayElementTitleAttribute : StackableDecorator.StackableDecoratorAttribute
    {
        private string newLabel;
        public ArrayElementTitleAttribute(string ElementTitleVar){}

    }
}
