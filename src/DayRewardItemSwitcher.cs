/*
 * On Start, if CheckCondition holds, destroys destroyObject and instantiates switchToPref under
 * container, putting textValue into its first child Text. The base condition is always false, and
 * subclasses override it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayRewardItemSwitcher : MonoBehaviour
{
	public GameObject switchToPref;
	public GameObject destroyObject;
	[Space(6)]
	public Transform container;
	public string textValue;


	protected void Start()
	{
		if (CheckCondition())
		{
			Switch();
		}
	}

	public virtual bool CheckCondition()
	{
		return false;
	}

	public void Switch()
	{
		DestroyOld();
		CreateNew();
	}

	private void DestroyOld()
	{
		Destroy(destroyObject);
	}

	private void CreateNew()
	{
		var newItem = Instantiate(switchToPref, container);
		var currText = newItem.GetComponentInChildren<Text>();
		currText.text = textValue;
	}
}
