/*
 * Spawns pooled point graphics that fly from one local position to another to show rewards being
 * collected. Each graphic is taken from the pool by name, sized 60x60, given the icon and started
 * moving. The batch overloads cap the count at ten. They attach the finish callback to the first
 * graphic only, so it is registered once per batch rather than per graphic.
 */
using System;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.ObjectPooling;
using Nordedor.Framework.Core.Variables;
using UnityEngine;
using Nordedor.Framework.UI;

namespace _Scripts.UI.Rewards
{
    public static class RewardHelper
    {
        public const string PoolablePointGraphic = "PoolablePointGraphic";

        public static void SpawnRewardsGraphics(int count, Vector3 from, Vector3 to, Sprite icon, Action onFinished,
            float acceleration = .55f, Color color = new Color())
        {
            // Caps the batch at ten graphics: a count of 25 spawns 10. Zero or a negative count
            // spawns none, and onFinished is never attached.
            count = count > 10 ? 10 : count;

            for (var i = 0; i < count; i++)
            {
                var graphic = PoolableGameObjectFactory.GetInstance<PoolablePointGraphic>(PoolablePointGraphic);
                graphic.SetSize(new Vector2(60, 60)).SetSprite(icon);
                // The default Color is all zeros (transparent black) and means no tint, so the
                // prefab keeps its own color.
                if (color != new Color())
                {
                    graphic._Graphic.color = color;
                }

                // Only graphic 0 carries onFinished.
                if (i == 0)
                    graphic.AddMoveFinishedCallback(onFinished);
                graphic.MoveLocal(from, to, acceleration);
            }
        }

        public static PoolablePointGraphic SpawnRewardGraphics(Vector3 from, Vector3 to, Sprite icon,
            Action onFinished = null,
            float acceleration = .55f, Color color = new Color())
        {
            var graphic = PoolableGameObjectFactory.GetInstance<PoolablePointGraphic>(PoolablePointGraphic);
            graphic.SetSize(new Vector2(60, 60)).SetSprite(icon);
            if (color != new Color())
            {
                graphic._Graphic.color = color;
            }

            // onFinished defaults to null here and is passed on as is.
            graphic.AddMoveFinishedCallback(onFinished);
            graphic.MoveLocal(from, to, acceleration);
            return graphic;
        }

        /// <summary>
        /// Same as the first batch overload, but each graphic is created under parens at the local
        /// origin and is never tinted.
        /// </summary>
        public static void SpawnRewardsGraphics(Transform parens, int count, Vector3 from, Vector3 to, Sprite icon,
            Action onFinished,
            float acceleration = .55f)
        {
            count = count > 10 ? 10 : count;

            for (var i = 0; i < count; i++)
            {
                var graphic =
                    PoolableGameObjectFactory.GetInstance<PoolablePointGraphic>(PoolablePointGraphic, parens,
                        Vector3.zero);
                graphic.SetSize(new Vector2(60, 60)).SetSprite(icon);

                if (i == 0)
                    graphic.AddMoveFinishedCallback(onFinished);
                graphic.MoveLocal(from, to, acceleration);
            }
        }
    }
}
