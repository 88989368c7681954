/*
 * Cell for the vertical infinite-scroll sample: Reload only forwards to the base item, and a click
 * reports Index + 1 to the Sample1 singleton, so the reported number is one-based.
 */
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Samples.Sample1_Infinity_Vertical
{
    public class InfinityItemColor : InfinityBaseItem
    {
        public Image image;
        public Text text;

        public override void Reload(InfinityScrollView _infinity, int _index)
        {
            base.Reload(_infinity, _index);
        }

        public void OnClick()
        {
            SingletonMono<Sample1>.Instance.OnClickItem(Index + 1);
        }
    }
}
