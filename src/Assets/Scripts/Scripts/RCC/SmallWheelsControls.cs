/*
 * Animates the small wheels and a particle effect from the vertical input axis every frame; each
 * wheel i turns by rotationSpeed[i] times input and deltaTime, so negative input spins it
 * backward.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class SmallWheelsControls : MonoBehaviour
{
	public Transform[] littleWheels;
	public Vector3[] rotationSpeed;
	private int i;
	public ParticleSystem partSystem;

	private ParticleSystem.EmissionModule partSystEmissionModule;

	public AudioSource rollingAudio;
	private float inputValue;

	private void Start()
	{
		partSystEmissionModule = partSystem.emission;
	}

	private void Update()
	{
		inputValue = CrossPlatformInputManager.GetAxis("Vertical");
		// Rate is |input| times 30, clamped to 1..30: input 0.5 gives 15, and with no input it
		// still emits 1.
		partSystEmissionModule.rate = new ParticleSystem.MinMaxCurve(Mathf.Clamp(Mathf.Abs(inputValue) * 30, 1f, 30f));
		for (i = 0; i < littleWheels.Length; i++)
		{
			littleWheels[i].Rotate(rotationSpeed[i] * Time.deltaTime * inputValue, Space.Self);
		}
	}
}
