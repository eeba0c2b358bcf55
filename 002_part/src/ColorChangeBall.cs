/*
 * Shows one particle effect chosen by a one-based kind and scales it, plus this object's own
 * system and three named children, by the current cannon level. Original sizes are cached on the
 * first call, so later calls scale from them.
 */
using UnityEngine;

public class ColorChangeBall : MonoBehaviour {
	public ParticleSystem[] pars;
	private float[] parSizes;
	private float[] ownSizes;
	public void ChangeToColor(int kind)
	{
		foreach (ParticleSystem par in pars)
		{
			par.gameObject.SetActive(false);
		}
		CannonLevel pl=Player.Instance.GetCurCannonLevelInfo();
		// Cached only once, so the pars array must keep the same effects after the first call.
		if(parSizes==null)
			parSizes=System.Array.ConvertAll(pars, p => p.startSize);
		// A kind outside 1 to pars.Length throws on the index, and the catch shows the first
		// effect instead.
		try{
			pars[kind - 1].gameObject.SetActive(true);
			// Sizes scale from the size each effect first had by 10% per cannon level above 1, so
			// repeated calls do not compound: level 3 turns 1.0 into 1.2.
			pars[kind - 1].startSize=parSizes[kind - 1]+parSizes[kind - 1]*0.1f*(pl.Level-1);
		}
		catch
		{
			pars[0].gameObject.SetActive(true);
			pars[0].startSize=parSizes[0]+parSizes[0]*0.1f*(pl.Level-1);
		}
		ParticleSystem par1=transform.Find("XuanZhuan").GetComponent<ParticleSystem>();
		ParticleSystem par2=transform.Find("XiRu").GetComponent<ParticleSystem>();
		ParticleSystem par3=transform.Find("Wu").GetComponent<ParticleSystem>();
		// Order: this object's own system, then the three children found by name.
		if(ownSizes==null)
			ownSizes=new float[]{GetComponent<ParticleSystem>().startSize,par1.startSize,par2.startSize,par3.startSize};
		GetComponent<ParticleSystem>().startSize=ownSizes[0]+ownSizes[0]*0.1f*(pl.Level-1);
		par1.startSize=ownSizes[1]+ownSizes[1]*0.1f*(pl.Level-1);
		par2.startSize=ownSizes[2]+ownSizes[2]*0.1f*(pl.Level-1);
		par3.startSize=ownSizes[3]+ownSizes[3]*0.1f*(pl.Level-1);
		}
}
