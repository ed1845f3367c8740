/*
 * One shop entry in the UI: it shows a shop item's icon, price and currency icon, marks itself as
 * selected, and passes a buy or rent on to the shop popup. SetupProductItem or
 * SetupRentableProductItem must run first, because every other method reads currentProduct. The
 * setup call that is used also sets canRent, which decides whether Buy rents or buys. Selection
 * goes through the ShopPopUp given to Initialize, while Buy goes through the static
 * ShopPopUp.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopProduct : MonoBehaviour
{
    protected ScrOb_ShopItem currentProduct = null;
    public Image iconImage = null;

    [Space(6f)]
    public Image baseBackground = null;
    public Text prodPriceText = null;

    [Space(6f)]
    public GameObject iconNK = null;
    public GameObject iconKMF = null;

    public GameObject rentInfoBlock = null;

    protected ShopPopUp shopPopUp = null;

    /// <summary>
    /// Changed only through SetRentable, which also shows or hides rentInfoBlock, so the flag and
    /// the block stay in step.
    /// </summary>
    private bool canRent = false;

    protected Color defColor = Color.white;
    /// <summary>
    /// Dark, half-transparent tint put on baseBackground while selected; UnselectItem puts defColor
    /// back.
    /// </summary>
    protected Color selectedColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

    public void Initialize(ShopPopUp _shopPopup)
    {
        this.shopPopUp = _shopPopup;
    }
    /// <summary>
    /// Empty here; a subclass can override it to bind to a bank popup.
    /// </summary>
    public virtual void Initialize(BankPopup _bankPopup)
    {
    }

    public virtual void SetupProductItem(ScrOb_ShopItem product)
    {
        this.currentProduct = product;

        SetupTextAndIcon();

        SetRentable(false);
        SetPrice(currentProduct.GetPrice());

        ActivatePaymentIcon();
    }
    protected virtual void SetupTextAndIcon()
    {
        iconImage.sprite = currentProduct.icon;
    }
    protected void SetRentable(bool state)
    {
        canRent = state;

        rentInfoBlock.SetActive(state);
    }
    protected void SetPrice(string price)
    {
        prodPriceText.text = price;
    }
    protected virtual void ActivatePaymentIcon()
    {
        // Only NK gets the NK icon; KMF and Real both fall through to the KMF icon.
        if (IsNKPaymentType(currentProduct.paymentType))
        {
            ActivateIconNK();
        }
        else
        {
            ActivateIconKMF();
        }
    }
    protected bool IsNKPaymentType(PaymentType paymentType)
    {
        return paymentType == PaymentType.NK;
    }
    protected bool IsKMFPaymentType(PaymentType paymentType)
    {
        return paymentType == PaymentType.KMF;
    }

    protected void ActivateIconNK()
    {
        iconKMF.SetActive(false);
        iconNK.SetActive(true);
    }
    protected void ActivateIconKMF()
    {
        iconKMF.SetActive(true);
        iconNK.SetActive(false);
    }

    public void SetupRentableProductItem(ScrOb_ShopItem product)
    {
        this.currentProduct = product;

        SetupTextAndIcon();

        SetRentable(true);
        // A rent offer is always priced by rentPrice and shown with the KMF icon, whatever its
        // paymentType is.
        SetPrice(currentProduct.rentPrice.ToString());

        ActivateIconKMF();
    }

    public void chooseBtnClick()
    {
        SelectItem();
    }


    public virtual void Buy()
    {
        if (canRent)
        {
            ShopPopUp.instance.RentProduct(currentProduct);
        }
        else
        {
            ShopPopUp.instance.BuyProduct(currentProduct);
        }
    }
    public virtual void SelectItem()
    {
        // Uses the popup passed to Initialize, so Initialize(ShopPopUp) must be called before the
        // item can be selected.
        shopPopUp.SetSelectedItem(this);
        baseBackground.color = selectedColor;
    }
    public void UnselectItem()
    {
        baseBackground.color = defColor;
    }

    public string GetProductTitle()
    {
        return currentProduct.GetTitle();
    }
    public string GetProductDescription()
    {
        return currentProduct.GetDescription();
    }
}
