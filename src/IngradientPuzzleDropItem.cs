/*
 * Target view whose image is the child "perrot" instead of the item's own image. That image is
 * enabled once a completed target with the same novaType is reported. ShowIngame shows the object
 * with the image still hidden.
 */
using UnityEngine;

public class IngradientPuzzleDropItem : IngradientTargetItem {
    protected override void InitComponent()
	{
		base.InitComponent ();
		image = transform.FindChild("perrot").GetComponent<UnityEngine.UI.Image>();
	}

    protected override void OnIngradientCollectedHandler(TargetItem targetSender)
	{
		if (GameLevel.current.targetItems.Count == 0 || targetSender == null) 
		{
			return;
		} 

		if (targetData.novaType == targetSender.novaType && targetSender.complite) 
		{
            CopyValue(targetData, targetSender);
			image.enabled = true;
		} 
	}

    protected override void Show() 
	{
		InitComponent ();
		image.enabled = true;
		gameObject.SetActive (true);
	}
	
	public void ShowIngame() 
	{
		Show ();
		image.enabled = false;
	}
	
	protected override void Hide() 
	{
		InitComponent ();
		gameObject.SetActive (false);
	}
}
