/*
 * Shows the KMF and NK totals every frame. When a money button is assigned, the button and the
 * plus icons appear only in the home scene, and the button opens the bank popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoneyPanel : MonoBehaviour 
{
	public Text KMFField;
	public Text NKField;
	
	[Space(6)]
	public Button moneyBtn;
	public GameObject[] plusIcons;


	void Update () 
	{
		KMFField.text = MoneyManager.KMFTotal.ToString();
		NKField.text  = MoneyManager.NKtotal.ToString();
	}

	void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (moneyBtn != null) {
			bool itIsHomeScene = IsItHomeScene();
			moneyBtn.gameObject.SetActive(itIsHomeScene);
			
			foreach (var icon in plusIcons)
			{
				icon.SetActive(itIsHomeScene);
			}
		}
	}

	private bool IsItHomeScene()
	{
		return SceneManager.GetActiveScene().name.Equals("04 HOME");
	}

	public void OnMoneyBtnCick() 
	{
		BankPopup.instance.open();
	}
}
