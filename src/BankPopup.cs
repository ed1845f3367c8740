/*
 * Lists in-game bank products as tiles and lets the player pick, step through and buy one. Opening
 * instantly closes the game screen, clears old tiles and rebuilds them from the shop's KMF items
 * followed by its NK items. Each tile receives this popup and, when selected, calls
 * SetSelectedItem, which fills the title, description and buy button. The products list keeps tile
 * order, and SelectNext and SelectPrevious walk it without wrapping. Closing unpauses, clears the
 * tiles and reopens the game screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BankPopup : UiScreen 
{
	public static BankPopup instance;
	public Transform productsParent;
	public ShopProduct shopProductPref;

	[Space(6)]
	public Text productTitle;
	public Text productDescription;
	public GameObject buyBtn;
	
	private ShopCategoryType currentCategory;
	private BankProduct selectedProduct;
	private List<BankProduct> products;


	void Awake() {
		CreateSingleton();
		Initialize();
	}

	private void CreateSingleton() 
	{
		instance = this;
	}

	private void Initialize() 
	{
		products = new List<BankProduct>();
	}
	
	public override void open() 
	{
		GameScreen.inst.instantClose();
		base.open();
		FillScreen();
	}

	/// <summary>
	/// Tiles are cleared first so that reopening does not stack a second set, and the buy button
	/// stays hidden until a tile is selected.
	/// </summary>
	private void FillScreen()
	{
		cleanProducts();
		DeactivateDescriptionAndBuyBtn();
		var bankItems = GetBankItems();
		foreach (var iProduct in bankItems) 
		{
			CreateProductTile(iProduct);
		}
	}

	protected void DeactivateDescriptionAndBuyBtn()
	{
		productTitle.text = string.Empty;
		productDescription.text = string.Empty;
		buyBtn.SetActive(false);
	}

	/// <summary>
	/// KMF items come before NK items. With 3 KMF and 2 NK items the tiles take indices 0 to 2,
	/// then 3 to 4, unless skipped real-payment items shift them.
	/// </summary>
	private ScrOb_ShopItem[] GetBankItems() {
		var items = new List<ScrOb_ShopItem>();
		var kmfItems = GetShopItemsOfType(ShopCategoryType.KMF);
		var nkItems = GetShopItemsOfType(ShopCategoryType.NK);
		items.AddRange(kmfItems);
		items.AddRange(nkItems);
		return items.ToArray();
	}

	private ScrOb_ShopItem[] GetShopItemsOfType(ShopCategoryType categoryType) 
	{
		return ShopBase.instance.GetItemsOfCategory(categoryType);
	}

	private void CreateProductTile(ScrOb_ShopItem product) 
	{
		// Real-payment items get no tile while the purchase manager is not initialized.
		if (product.isRealPayment) 
		{
			if (PurchaseManager.isNotInitialized) 
			{
				return;
			}
		}

		var bankProduct = CreateAndGetProductTile();
		bankProduct.Initialize(this);
		products.Add(bankProduct as BankProduct);
		bankProduct.SetupProductItem(product);
	}

	private ShopProduct CreateAndGetProductTile() 
	{
		return Instantiate(shopProductPref, Vector3.zero, Quaternion.identity, productsParent);
	}
	
	public override void closePopUpBtnClick() 
	{
		PauseManager.unpause();
		cleanProducts();
		GameScreen.inst.open();
		base.closePopUpBtnClick();
		SFXManager.instance.PlayInteractSFX();
	}

	private void cleanProducts() 
	{		
		products.Clear();
		// Destroy takes effect at the end of the frame, so the children can still be enumerated
		// while each one is queued for removal.
		foreach (Transform child in productsParent) 
		{
			Destroy(child.gameObject);
		}
	}

	public void BuyProduct (ScrOb_ShopItem product) 
	{
		product.Purchase();
	}

	public void SetSelectedItem (BankProduct _product)
	{
		if (selectedProduct != null)
		{
			selectedProduct.UnselectItem();
		}
		selectedProduct = _product;
		productTitle.text       = selectedProduct.GetProductTitle();
		productDescription.text = selectedProduct.GetProductDescription();
		buyBtn.SetActive(true);
	}
	
	public void OnBuyBtnClick()
	{
		if (selectedProduct != null)
		{
			selectedProduct.Buy();
		}
	}

	public void SelectNext()
	{
		if (selectedProduct != null)
		{
			// IndexOf gives -1 for a tile that is not in the list, so the next index becomes 0 and
			// the first tile is picked. At the last tile nothing happens.
			int nextIndex = products.IndexOf(selectedProduct) + 1;
			if (nextIndex < products.Count)
			{
				products[nextIndex].SelectItem();
			}
		}
	}

	public void SelectPrevious()
	{
		if (selectedProduct != null)
		{
			// At the first tile the index becomes -1 and nothing is selected, because there is no
			// wrap-around.
			int previousIndex = products.IndexOf(selectedProduct) - 1;
			if (previousIndex >= 0)
			{
				products[previousIndex].SelectItem();
			}
		}
	}
}
