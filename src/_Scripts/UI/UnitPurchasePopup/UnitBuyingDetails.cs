/*
 * Holds the purchase data for one unit type and the row that edits it. The row keeps the same
 * UnitPurchase object it was given, so plus, minus and typed input change PurchaseCount in place
 * and then raise OnCountModified. Refresh updates the availability overlay and rewrites the count
 * field.
 */
using System;
using _Scripts.Players;
using _Scripts.UI.CombatScreen;
using _Scripts.Units;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace _Scripts.UI.UnitPurchasePopup
{
	public class UnitPurchase
	{
		public UnitTemplate Unit;
		public float        CostPerUnit;
		public int          PurchaseCount;
	}
	
	public class UnitPurchaseDetail : MonoBehaviour
	{
		public UnitDetailsPanel UnitDetails;
		public TextMeshProUGUI  UnitCost;
		public TMP_InputField   UnitBuyCount;
		public Transform        UnavailablePanel;

		public event EventHandler<UnitPurchase> OnCountModified;

		public UnitPurchase UnitPurchase;

		public void SetUnitPurchase(UnitPurchase purchase)
		{
			UnitPurchase = purchase;
			UnitDetails.SetUnitDetails(purchase.Unit,purchase.Unit.Stats);
			UnitCost.text = purchase.CostPerUnit.ToString();
			UnitBuyCount.text = purchase.PurchaseCount.ToString();
			
		}

		public void Refresh(float remainingGold)
		{
			// A row is unavailable when one unit costs more than the gold left, for example cost
			// 50 with 40 left; equal amounts stay available.
			if (UnitPurchase.CostPerUnit > remainingGold)
			{
				UnavailablePanel.gameObject.Activate();
			}
			else
				UnavailablePanel.gameObject.Deactivate();

			RefreshCount();
		}

		void RefreshCount()
		{
			UnitBuyCount.text = UnitPurchase.PurchaseCount.ToString();
		}
		
		public void PlusClick()
		{
			UnitPurchase.PurchaseCount++;
			OnCountModified?.Invoke(this, UnitPurchase);
		}

		public void OnNumberFill(string value)
		{
			// Non-numeric text is ignored and leaves the count unchanged. A typed negative number
			// is accepted as typed, while MinusClick stops at zero.
			if (Int32.TryParse(value, out var count))
			{
				UnitPurchase.PurchaseCount = count;
				OnCountModified?.Invoke(this, UnitPurchase);
			}
		}

		public void MinusClick()
		{
			if (UnitPurchase.PurchaseCount <= 0) return;
			UnitPurchase.PurchaseCount--;
			OnCountModified?.Invoke(this, UnitPurchase);
		}
	}
}
