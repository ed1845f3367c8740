/*
 * Shows one bank item as a tile with its icon, value text, price and an NK or KMF payment icon,
 * and always as not rentable. Selecting the tile reports it to the popup stored by Initialize,
 * while buying goes through BankPopup.instance to the item's Purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankProduct : ShopProduct 
{
	[Space(6)]
	public Text countText;
	
	private BankPopup bankPopup;


	/// <summary>
	/// Initialize must run before SelectItem, because SelectItem uses the stored popup.
	/// </summary>
	public override void Initialize(BankPopup _bankPopup) 
	{
		bankPopup = _bankPopup;
	}

	public override void SetupProductItem(ScrOb_ShopItem product) 
	{
		currentProduct = product;
		SetupTextAndIcon();
		SetRentable(false);
		SetPrice(currentProduct.GetPrice());
		ActivatePaymentIcon();
	}

	protected override void SetupTextAndIcon() 
	{
		iconImage.sprite     = currentProduct.icon;
		countText.text       = currentProduct.GetValueDescription();
	}
	
	protected override void ActivatePaymentIcon()
	{
		// NK is checked before KMF, and a payment type that is neither hides both icons.
		if (IsNKPaymentType(currentProduct.paymentType))
		{
			ActivateIconNK();
		}
		else if (IsKMFPaymentType(currentProduct.paymentType))
		{
			ActivateIconKMF();
		}
		else
		{
			DeactivatePaymentIcons();
		}
	}

	private void DeactivatePaymentIcons()
	{
		iconKMF.SetActive(false);
		iconNK.SetActive(false);
	}

	public override void Buy()
	{
		BankPopup.instance.BuyProduct(currentProduct);
	}

	public override void SelectItem() 
	{
		// SetSelectedItem unselects the tile that was selected before, this one too when clicked
		// again, so the highlight comes after it.
		bankPopup.SetSelectedItem(this);
		baseBackground.color = selectedColor;
	}
}
