/*
 * Moves the tow truck's arm parts from input axes. Each part holds a value from 0 to 1 that places
 * it between two limit transforms, by position or by rotation. Update moves only the parts that
 * the chosen ControlScheme switched on through SetControls, and only while the parts they depend
 * on sit at their required values. TruckModes reads currentValue to decide when a step is done,
 * and ReturnValuesToDefault restores the values captured in Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TowTruckControls : MonoBehaviour
{
	/// <summary>
	/// With copyValue set, a part mirrors part copyValueFrom instead of reading its axis;
	/// dependsOn[j] and dependValues[j] are read as pairs.
	/// </summary>
	[System.Serializable]
	public class ControlablePart
	{
		public string name;
		public bool isActive;
		public string axis;
		public float currentValue;
		public Transform part, limitA, limitB;
		public bool isRotation;
		public float speedMultiplier;
		public bool copyValue;
		public int copyValueFrom;
		public int[] dependsOn;
		public float[] dependValues;

		[HideInInspector]
		public float defaultValue;
	}
	/// <summary>
	/// Maps one ControlScheme to an on/off flag for each controlable part, matched by index.
	/// </summary>
	[System.Serializable]
	public class ActivePart
	{
		public string name;
		public ControlScheme controlScheme;
		public bool[] parts;
	}
	public enum ControlScheme
	{
		none,
		moveArmToGrab,
		moveGrabbers,
		moveArmToWorkWithTree,
		workWithTree,
		moveArmToRCCWithTree,
		moveArmToDefault
	}
	public ControlablePart[] controlableParts;
	public ActivePart[] activeParts;
	private int i;
	private int j;
	private bool freeToMove;
	private float inputValue;
	public AudioSource moveSound;
	private float soundVolume;

	private void Start()
	{
		int vehIndex = MissionManager.Instance.currentVehicle;
		for (i = 0; i < controlableParts.Length; i++)
		{
			controlableParts[i].defaultValue = controlableParts[i].currentValue;
			// Speed scales by (4 + upgrade) * 0.2, so the default upgrade of 1 leaves it unchanged
			// and 6 doubles it; the part at index 10 reads upgrade_3 instead of upgrade_2.
			if (i != 10)
			{
				controlableParts[i].speedMultiplier *= (4f + PlayerPrefs.GetFloat("vehicle_" + vehIndex + "_upgrade_2", 1f)) * 0.2f;
			}
			else
			{
				controlableParts[i].speedMultiplier *= (4f + PlayerPrefs.GetFloat("vehicle_" + vehIndex + "_upgrade_3", 1f)) * 0.2f;
			}
		}
	}

	private void Update()
	{
		// Volume starts almost silent and rises to the largest absolute input among the moving
		// parts, then is capped at 0.6 below.
		soundVolume = 0.01f;
		for (i = 0; i < controlableParts.Length; i++)
		{
			if (controlableParts[i].isActive)
			{
				freeToMove = true;
				for (j = 0; j < controlableParts[i].dependsOn.Length; j++)
				{
					// The part stays locked unless every part it depends on is within 0.001 of its
					// required value.
					if (Mathf.Abs(controlableParts[controlableParts[i].dependsOn[j]].currentValue - controlableParts[i].dependValues[j]) > 0.001f)
					{
						freeToMove = false;
					}
				}
				if (freeToMove)
				{
					if (controlableParts[i].copyValue)
					{
						// The copy sees the source's value from this frame only if the source has
						// a lower index; otherwise it lags by one frame.
						controlableParts[i].currentValue = controlableParts[controlableParts[i].copyValueFrom].currentValue;
					}
					else
					{
						inputValue = CrossPlatformInputManager.GetAxis(controlableParts[i].axis);
						if (inputValue != 0)
						{
							controlableParts[i].currentValue = Mathf.Clamp(controlableParts[i].currentValue + inputValue * controlableParts[i].speedMultiplier * Time.deltaTime, 0f, 1f);
						}
						soundVolume = Mathf.Max(soundVolume, Mathf.Abs(inputValue));
					}
					if (controlableParts[i].isRotation)
					{
						controlableParts[i].part.rotation = Quaternion.Slerp(controlableParts[i].limitA.rotation, controlableParts[i].limitB.rotation, controlableParts[i].currentValue);
					}
					else
					{
						controlableParts[i].part.position = Vector3.Lerp(controlableParts[i].limitA.position, controlableParts[i].limitB.position, controlableParts[i].currentValue);
					}
				}
			}
		}
		moveSound.volume = Mathf.Clamp(soundVolume, 0f, 0.6f);
	}

	public void SetParts(bool[] activeParts)
	{
		if (activeParts.Length != controlableParts.Length)
		{
			Debug.Log("activeParts.Length != controlableParts.Length");
		}
		// If fewer flags are given than there are parts, the remaining parts keep their current
		// state.
		for (int i = 0; i < activeParts.Length; i++)
		{
			controlableParts[i].isActive = activeParts[i];
		}
	}

	/// <summary>
	/// Each ActivePart with the matching scheme is applied in order, so a later match overrides an
	/// earlier one; with no match, no flag changes.
	/// </summary>
	public void SetControls(ControlScheme controlScheme)
	{
		Debug.Log("Set Control Scheme to " + controlScheme);
		for (int i = 0; i < activeParts.Length; i++)
		{
			if (controlScheme == activeParts[i].controlScheme)
			{
				SetParts(activeParts[i].parts);
			}
		}
	}

	public void ReturnValuesToDefault()
	{
		for (int i = 0; i < controlableParts.Length; i++)
		{
			controlableParts[i].currentValue = controlableParts[i].defaultValue;
		}
	}
}
