/*
 * Shows a list of rewards one at a time inside a sliding content panel and then reveals the
 * collect button. SpawnRewards puts the panel back at x = 0 and starts a coroutine. The coroutine
 * instantiates each reward's prefab under _Content, fills it from the injected player, records it,
 * and slides the panel left by one reward width per reward. Clear hides the button, destroys the
 * spawned children and empties the recorded list, ready for the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using _Scripts.Game;
using _Scripts.Players;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;

public class RewardLayout : MonoBehaviour
{
    public Transform _Content;
    public Button _CollectButton;
    public RewardPrefabService RewardPrefabService;
    /// <summary>
    /// Cached in Start from the prefab service. It stays zero until then, and Spawn multiplies it
    /// by the number of rewards shown so far.
    /// </summary>
    private float m_rewardWidth;

    [Inject] PlayerDetails player;

    void Start()
    {
        m_rewardWidth = RewardPrefabService.GetRewardPrefabWidth();
        Log.Debug(m_rewardWidth);
    }

    public void SpawnRewards(List<RewardAmount> rewards)
    {
        // Only x is reset, so the offsets in Spawn, which count from zero, start from the left
        // edge; y and z are kept.
        _Content.localPosition = new Vector3(0, _Content.localPosition.y, _Content.localPosition.z);

        StartCoroutine(Spawn(rewards));
    }

    /// <summary>
    /// Non-card rewards are passed through in order. Card rewards are grouped by CardId and
    /// appended after them. A group with more than one entry becomes one value with the first
    /// entry's reward and Count set to the number of entries. For example, card ids 7, 7, 3 give id
    /// 7 with Count 2 and the id 3 entry unchanged.
    /// </summary>
    private static List<RewardValue<IRewardValueDetails, IReward>> MergeDuplicates
        (IEnumerable<RewardValue<IRewardValueDetails, IReward>> rewards)
    {
        List<RewardValue<IRewardValueDetails, IReward>> result =
            new List<RewardValue<IRewardValueDetails, IReward>>();

        List<CardRewardValue> cardRewards = new List<CardRewardValue>();
        foreach (RewardValue<IRewardValueDetails, IReward> r in rewards)
        {
            if (r.Reward is CardReward)
            {
                CardRewardValue value = new CardRewardValue();
                value.ToConcrete(r);
                cardRewards.Add(value);
            }
            else
            {
                result.Add(r);
            }
        }

        foreach (IGrouping<int, CardRewardValue> cardGroup in
            cardRewards.GroupBy(x => x.Value.CardId))
        {
            if (cardGroup.Count() > 1)
            {
                CardRewardValue mergedCards =
                    new CardRewardValue
                    {
                        Reward = cardGroup.First().Reward,
                        Value = new CardRewardValueDetails
                        {
                            CardId = cardGroup.First().Value.CardId, Count = cardGroup.Count()
                        }
                    };

                result.Add(mergedCards.GetBase());
            }
            else
            {
                result.Add(cardGroup.First().GetBase());
            }
        }

        return result.ToList();
    }

    public void Clear()
    {
        // A zero scale hides the button until Spawn scales it back to one.
        _CollectButton.transform.localScale = Vector3.zero;

        foreach (Transform child in _Content)
        {
            Destroy(child.gameObject);
        }

        m_rewards.Clear();
    }

    private IEnumerator Spawn(List<RewardAmount> rewards)
    {
        yield return null;
        yield return null;
        yield return null;

        int count = 0;

        foreach (RewardAmount r in rewards)
        {
            RewardPrefab rewardPrefab = 
                Instantiate(RewardPrefabService.GetRewardPrefab(r));
            // SetParent keeps the world transform by default, so scale and the main panel's
            // position are reset afterwards to fit the content.
            rewardPrefab.transform.SetParent(_Content);

            rewardPrefab.gameObject.Activate();
            rewardPrefab.transform.localScale = new Vector3(1, 1, 1);
            rewardPrefab._MainPanel.transform.localPosition = new Vector3(0, 0, 0);
            
            rewardPrefab.SetReward(r, player);
            m_rewards.Add(rewardPrefab);

            yield return new WaitForSeconds(1.0f);

            // With a width of 200, after the second reward count is 2, so the panel slides to x =
            // -400 over 0.5 s. After the last reward the panel does not move.
            float width = (count+=1) * m_rewardWidth;

            if (rewards.Count != count)
            {
                Log.Debug("Move " + width);

                _Content
                    .GetComponent<RectTransform>()
                    .DOAnchorPosX
                        (-width, 0.5f);
            }
        }

        // Only the button scale joins the sequence, made after the loop so that it has not
        // started yet, and the button appears once every reward has shown. An empty list shows it
        // at once.
        Sequence sequensce = DOTween.Sequence();
        sequensce.Append (
            _CollectButton.transform.DOScale(Vector3.one, 0.3f));
        sequensce.Play();
    }

    /// <summary>
    /// Holds the prefabs spawned by Spawn; Clear empties it alongside destroying the children.
    /// </summary>
    private List<RewardPrefab> m_rewards = new List<RewardPrefab>();
}
