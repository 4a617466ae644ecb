/*
 * Tints every particle system under the object with BloodColor when violence is enabled, otherwise
 * with NoViolenceColor.
 */
using UnityEngine;

public class DeathParticles : MonoBehaviour
{
	public Color32 BloodColor = new Color32(200, 0, 0, 255);
	public Color32 NoViolenceColor = new Color32(112, 253, 93, 255);

	public void SetParticlesColor(bool ViolenceEnabled)
	{
		CUtil.setColorParticles(gameObject, ViolenceEnabled ? BloodColor : NoViolenceColor);
	}
}
