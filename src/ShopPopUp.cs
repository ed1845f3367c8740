/*
 * Runs the shop. Opening hides the game screen and shows the category list; choosing a category
 * switches to the product list and fills it from ShopBase with tiles for items not yet purchased,
 * adding a second rent tile for each rentable item. products keeps these tiles in creation order
 * for SelectNext and SelectPrevious, and selectedProduct drives the title, description and Buy
 * button. Closing deactivates the trader, destroys the tiles and reopens the game screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopUp : UiScreen
{
    public static ShopPopUp instance;

    public Transform categoriesHolder;
    public Transform productsHolder;
    public Transform productsParent;
    public ShopProduct shopProductPref;

    [Space(6)]
    public Text productTitle;
    public Text productDescription;
    public GameObject buyBtn;

    /// <summary>
    /// Remembered so UpdateContent can rebuild the same category.
    /// </summary>
    private ShopCategoryType currentCategory;
    private ShopProduct selectedProduct;
    private List<ShopProduct> products;

    /// <summary>
    /// Cached in Start from SFXManager.instance and used for every sound this popup plays.
    /// </summary>
    private SFXManager sfx;

    #region monobehaviours
    void Awake()
    {
        CreateSingleton();
    }
    private void CreateSingleton()
    {
        instance = this;
    }
    void Start()
    {
        Initialize();
    }
    void Initialize()
    {
        sfx = SFXManager.instance;
        products = new List<ShopProduct>();
    }
    #endregion

    #region implem
    public override void open()
    {
        base.open();
        GameScreen.inst.instantClose();

        SetActiveCategoriesHolder(true);
    }
    private void SetActiveCategoriesHolder(bool state)
    {
        categoriesHolder.gameObject.SetActive(state);
        productsHolder.gameObject.SetActive(!state);
    }
    #endregion

    #region buttonReactions
    public override void closePopUpBtnClick()
    {
        Trader.inst.Deactivate();

        cleanProducts();
        GameScreen.inst.open();

        base.closePopUpBtnClick();
        sfx.PlayInteractSFX();
    }
    private void cleanProducts()
    {
        // Destroy takes effect at the end of the frame, so the removed tiles still exist until
        // then.
        foreach (Transform tr in productsParent)
        {
            Destroy(tr.gameObject);
        }
    }
    public void chooseCategory(ShopCategoryType categoryType)
    {
        currentCategory = categoryType;

        ScrOb_ShopItem[] items = ShopBase.instance.GetItemsOfCategory(categoryType);
        FillUp(items);

        PlayClick();
    }

    private void FillUp(ScrOb_ShopItem[] productItems)
    {
        SetActiveCategoriesHolder(false);
        DeactivateDescriptionAndBuyBtn();

        cleanProducts();
        // Emptied separately, because destroying the tiles does not remove them from the list.
        products.Clear();

        foreach (ScrOb_ShopItem product in productItems)
        {
            // Items already purchased get no tile.
            if (product.isPurchased)
            {
                continue;
            }

            CreateProductTile(product);
        }
    }

    /// <summary>
    /// Clears the detail texts and hides Buy until a tile is selected.
    /// </summary>
    protected void DeactivateDescriptionAndBuyBtn()
    {
        productTitle.text = string.Empty;
        productDescription.text = string.Empty;
        buyBtn.SetActive(false);
    }
    private void CreateProductTile(ScrOb_ShopItem product)
    {
        ShopProduct productTile = CreateAndGetProductTile();

        productTile.Initialize(this);
        productTile.SetupProductItem(product);
        products.Add(productTile);

        // A rentable item yields two adjacent entries, the buy tile first and the rent tile
        // second. For example, items A (rentable) and B give A, A-rent, B.
        if (product.canRent)
        {
            CreateRentableProductTile(product);
        }
    }
    private ShopProduct CreateAndGetProductTile()
    {
        return Instantiate(shopProductPref, Vector3.zero, Quaternion.identity, productsParent);
    }
    private void CreateRentableProductTile(ScrOb_ShopItem rentableProduct)
    {
        ShopProduct rentTile = CreateAndGetProductTile();
        rentTile.Initialize(this);
        rentTile.SetupRentableProductItem(rentableProduct);
        products.Add(rentTile);
    }

    /// <summary>
    /// Applies an item that is already purchased and starts a purchase otherwise.
    /// </summary>
    public void chooseProduct(ScrOb_ShopItem product)
    {
        if (product.isPurchased)
        {
            product.Apply();
        }
        else
        {
            product.Purchase();
        }
    }

    public void goToCategories()
    {
        cleanProducts();

        SetActiveCategoriesHolder(true);
        PlayClick();
    }

    public void BuyProduct(ScrOb_ShopItem product)
    {
        product.Purchase();
    }

    public void RentProduct(ScrOb_ShopItem product)
    {
        product.Rent();
    }

    /// <summary>
    /// Rebuilds the current category's tiles from ShopBase, so items now marked purchased drop out.
    /// chooseCategory switches back to the product list and plays a click.
    /// </summary>
    public void UpdateContent()
    {
        cleanProducts();

        SetActiveCategoriesHolder(true);
        chooseCategory(currentCategory);
    }

    private void PlayClick()
    {
        sfx.PlayClickSFX();
    }

    /// <summary>
    /// Calls UnselectItem on the previously selected tile before switching. It then shows the new
    /// tile's title and description and reveals Buy.
    /// </summary>
    public void SetSelectedItem(ShopProduct _product)
    {
        if(selectedProduct != null)
        {
            selectedProduct.UnselectItem();
        }

        selectedProduct = _product;

        productTitle.text = selectedProduct.GetProductTitle();
        productDescription.text = selectedProduct.GetProductDescription();

        buyBtn.SetActive(true);
    }
    public void OnBuyBtnClick()
    {
        if(selectedProduct != null)
        {
            selectedProduct.Buy();
        }
    }
    /// <summary>
    /// IndexOf gives -1 when the selected tile is not in the list. In that case SelectNext picks
    /// the first tile and SelectPrevious does nothing; at either end of the list nothing changes.
    /// </summary>
    public void SelectNext()
    {
        if(selectedProduct != null)
        {
            int currentIndex = products.IndexOf(selectedProduct);
            int nextIndex = currentIndex + 1;

            if(nextIndex < products.Count)
            {
                products[nextIndex].SelectItem();
            }
        }
    }
    public void SelectPrevious()
    {
        if (selectedProduct != null)
        {
            int currentIndex = products.IndexOf(selectedProduct);
            int previousIndex = currentIndex - 1;

            if (previousIndex >= 0)
            {
                products[previousIndex].SelectItem();
            }
        }
    }
    #endregion
}
