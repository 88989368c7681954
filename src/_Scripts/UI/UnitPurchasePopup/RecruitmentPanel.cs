/*
 * Lists unit purchase rows. Each row is set up from its UnitPurchase, its count changes are
 * relayed as OnPlusMinusClick without the sender, and Refresh passes the remaining gold to every
 * row in _Instances.
 */
using System;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.UnitPurchasePopup
{
	public class RecruitmentPanel : GenericItemPanel<UnitPurchase, UnitPurchaseDetail>
	{
		public event Action<UnitPurchase> OnPlusMinusClick;

		public override void SetupPrefab(UnitPurchase instance, UnitPurchaseDetail prefab)
		{
			prefab.SetUnitPurchase(instance);
			prefab.OnCountModified += OnUnitPlusMinusClick;
		}

		public void Refresh(float remainingGold)
		{
			foreach (var unitPurchaseDetail in _Instances)
			{
				unitPurchaseDetail.Refresh(remainingGold);
			}
		}

		private void OnUnitPlusMinusClick(object sender , UnitPurchase unitCount)
		{
			OnPlusMinusClick?.Invoke(unitCount);
		}
	}
}
