using UnityEngine;

public class ColorChangeBall : MonoBehaviour {
	public ParticleSystem[] pars;
	/// <summary>
	/// kind is 1-based into pars; an index out of range falls back to the first system.
	/// </summary>
	public void ChangeToColor(int kind)
	{
		foreach (ParticleSystem par in pars)
		{
			par.gameObject.SetActive(false);
		}
		CannonLevel pl=Player.Instance.GetCurCannonLevelInfo();
		try{
			pars[kind - 1].gameObject.SetActive(true);
			// Sizes scale from their current value by 10% per cannon level above 1, so repeated
			// calls compound: level 3 turns 1.0 into 1.2.
			pars[kind - 1].startSize+=pars[kind - 1].startSize*0.1f*(pl.Level-1);
		}
		catch
		{
			pars[0].gameObject.SetActive(true);
			pars[0].startSize+=pars[0].startSize*0.1f*(pl.Level-1);
		}
		ParticleSystem par1=transform.Find("XuanZhuan").GetComponent<ParticleSystem>();
		ParticleSystem par2=transform.Find("XiRu").GetComponent<ParticleSystem>();
		ParticleSystem par3=transform.Find("Wu").GetComponent<ParticleSystem>();
		GetComponent<ParticleSystem>().startSize+=GetComponent<ParticleSystem>().startSize*0.1f*(pl.Level-1);
		par1.startSize+=par1.startSize*0.1f*(pl.Level-1);
		par2.startSize+=par2.startSize*0.1f*(pl.Level-1);
		par3.startSize+=par3.startSize*0.1f*(pl.Level-1);
		}
}
