/*
 * Lets the player choose which owned item a stand uses. FillInformation keeps only items that are
 * purchased or rented. If none remain, it logs an error, deactivates the stand and closes;
 * otherwise it shows the first item. The arrow buttons move a wrapping index, and each shown item
 * gets the rent timer and panel only when it is rented but not purchased. Both choosing and the
 * close button deactivate the calling stand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChooseProductPopUp : UiScreen 
{
	public static ChooseProductPopUp instance;
	
	public Image prodIcon;
	public Text prodTitle;
	public Text prodDescription;
	public GameObject rentPanel;

	private List<ScrOb_ShopItem> products = new List<ScrOb_ShopItem>();
	private int selectedProdIndex;
	private ActivatedItemPaused callerStand;
	private RentTimerUI rentTimer;


	void Awake()
	{
		CreateSingleton();
		Initialize();
	}

	private void CreateSingleton()
	{
		instance = this;
	}

	private void Initialize()
	{
		rentTimer = GetComponent<RentTimerUI>();
	}

	public void FillInformation(ScrOb_ShopItem[] _products, ActivatedItemPaused _stand) 
	{
		// The list is cleared and refilled on every call, so items from an earlier stand never
		// carry over.
		products.Clear();
		callerStand = _stand;
		FillProducts(_products);
		// SelectProductAt indexes the list directly, so the empty case has to be handled first.
		if (IsInformationEmpty())
		{
			ClosePopupWithError();
			return;
		}
		SelectFirstProduct();
	}

	private void FillProducts(ScrOb_ShopItem[] potentialProducts)
	{
		foreach (var potentialProduct in potentialProducts) 
		{
			if (potentialProduct.isPurchased || potentialProduct.IsRented())
			{
				products.Add(potentialProduct);
			}
		}
	}

	private bool IsInformationEmpty()
	{
		return products.Count == 0;
	}

	private void ClosePopupWithError()
	{
		Debug.LogError("Nothing is purchased for the stand: " + callerStand.name);
		callerStand.Deactivate();
		close();
	}

	private void SelectFirstProduct()
	{
		selectedProdIndex = 0;
		SelectProductAt(selectedProdIndex);
	}

	public override void close() 
	{
		products.Clear();
		base.close();
	}

	public override void closePopUpBtnClick() 
	{
		callerStand.Deactivate();
		base.closePopUpBtnClick();
		SFXManager.instance.PlayInteractSFX();
	}

	private void SelectProductAt(int index) 
	{
		var currentProduct = products[index];
		prodIcon.sprite       = currentProduct.icon;
		prodTitle.text 	  	  = LocalizationDictionary.GetWords(currentProduct.titleCode);
		prodDescription.text  = LocalizationDictionary.GetWords(currentProduct.descCode);
		
		if (ProductIsNotRented(currentProduct))
		{
			DeactivateRentInfoContent();
		}
		else
		{
			ActivateRentInfoContentIfItIsPossible(currentProduct);
		}
	}

	private bool ProductIsNotRented(ScrOb_ShopItem product)
	{
		// A purchased item counts as not rented even when IsRented is true, so its rent timer
		// stays hidden.
		return !product.IsRented() || product.isPurchased;
	}

	private void DeactivateRentInfoContent()
	{
		rentTimer.StopTimer();
		SetActiveRentPanel(false);
	}

	private void SetActiveRentPanel(bool state)
	{
		rentPanel.SetActive(state);
	}

	private void ActivateRentInfoContentIfItIsPossible(ScrOb_ShopItem product)
	{
		int endTime = product.GetRentTimeLeft();
		// With no time left the method returns early and leaves the timer and panel as they were.
		if (endTime <= 0)
		{
			return;
		}
		rentTimer.StartTimer(endTime);
		SetActiveRentPanel(true);
	}

	public void nextProductBtnClick() {
		moveSelector(1);
		SelectProductAt(selectedProdIndex);
		SFXManager.instance.PlayClickSFX();
	}

	private void moveSelector(int dir) 
	{
		selectedProdIndex += dir;
		ClampSelectedIndex();
	}

	private void ClampSelectedIndex()
	{
		// The index wraps both ways: with 3 items, index 3 becomes 0 and -1 becomes 2.
		if (selectedProdIndex >= products.Count) {
			selectedProdIndex = 0;
		} else if (selectedProdIndex < 0) {
			selectedProdIndex = products.Count - 1;
		}
	}

	public void prevProductBtnClick() 
	{
		moveSelector(-1);
		SelectProductAt(selectedProdIndex);
		SFXManager.instance.PlayClickSFX();
	}

	public void chooseBtnClick() 
	{
		// Apply has to come before close, because close empties products.
		products[selectedProdIndex].Apply();
		callerStand.Deactivate();
		close();
		SFXManager.instance.PlayInteractSFX();
	}
}
