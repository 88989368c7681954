/*
 * Cell for the horizontal infinite-scroll sample: on Reload it labels itself with Index + 1, and a
 * click reports that same one-based number to the Sample2 singleton.
 */
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Samples.Sample2_Infinity_horizontal
{
	public class ItemHorizontal2 : InfinityBaseItem
	{
		public Image image;
		public Text text;

		void Start()
		{
		}

		void Update()
		{
		}

		public override void Reload(InfinityScrollView _infinity, int _index)
		{
			base.Reload(_infinity, _index);

			text.text = (Index + 1).ToString();
		}

		public void OnClick()
		{
			SingletonMono<Sample2>.Instance.OnClickItem(Index + 1);
		}
	}
}
