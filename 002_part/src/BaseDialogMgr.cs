using System;
using System.Collections.Generic;

/// <summary>
/// The dialogs open at the moment. Clear closes each through its own Close.
/// </summary>
public class BaseDialogMgr
{
	public static readonly BaseDialogMgr INSTANCE = new BaseDialogMgr();

	private List<BaseDialog> dialogs = new List<BaseDialog>();

	public void Put(BaseDialog dialog)
	{
		if (!dialogs.Contains(dialog))
			dialogs.Add(dialog);
	}

	public void Remove(BaseDialog dialog)
	{
		dialogs.Remove(dialog);
	}

	public void Clear()
	{
		List<BaseDialog> open = new List<BaseDialog>(dialogs);
		dialogs.Clear();
		foreach (BaseDialog dialog in open)
		{
			if (dialog != null)
				dialog.GetType().GetMethod("Close", Type.EmptyTypes).Invoke(dialog, null);
		}
	}
}
