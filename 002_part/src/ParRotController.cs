using UnityEngine;

/// <summary>
/// 粒子旋转控制
/// </summary>
[ExecuteInEditMode]
public class ParRotController : MonoBehaviour
{
    private ParticleSystem par;
    public bool RotWithParent = false;

    // Use this for initialization
    void Start()
    {
        par = this.gameObject.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (RotWithParent && par != null)
        {
            // startRotation takes radians with the opposite sign, so a z angle of 90 gives -1.57.
            par.startRotation = -this.transform.rotation.eulerAngles.z * Mathf.PI / 180.0f;
        }
    }
}
