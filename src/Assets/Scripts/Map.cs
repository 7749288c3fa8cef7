/*
 * Draws world objects as icons on a minimap panel. Each frame the BackGround panel is shifted
 * opposite to the player's scaled x/z position so the player stays centered. Each icon sits at its
 * object's scaled position inside that panel, and icons outside the radar range are pulled onto a
 * circle around the player. AddNew and Remove maintain the list that Update walks. Start needs
 * MissionManager to have chosen the controlled vehicle first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
	private static Map _instance;  // Static instance of Map, which allows it to be accessed by any other script.
	public float Kx;
	public float Ky;
	public float Dx;
	public float Dy;
	public float RadarSqrRadius;
	public float CircleRadarRadius;
	public Transform Player;
	public RectTransform PlayersMark; 
	public RectTransform BackGround;

	[Header("Prefab")]
	public GameObject objOnMap;

	[Header("Objects")]
	public List<ObjectOnTheMap> objectsOnTheMap;
	private ObjectOnTheMap objectOnTheMap;

	private int i;

	public static Map Instance  // Access instance of this singleton class.
	{
		get
		{
			if (_instance == null)  // If no instance has been created, search the scene for one.
			{
				_instance = FindObjectOfType<Map>();
			}
			
			return _instance;  // Return instance of the singleton class.
		}
	}
	
	/// <summary>
	/// Parents the new icon under BackGround so it moves with the panel, and resets its scale
	/// because parenting can change it.
	/// </summary>
	public void AddNew(GameObject _worldGO, Sprite _sprite)
	{
		Debug.Log("Map " + _worldGO + " " + _sprite);
		ObjectOnTheMap _new = new ObjectOnTheMap();
		_new.WorldGO = _worldGO;
		_new.WorldTr = _worldGO.transform;
		_new.MapGO = Instantiate(objOnMap);
		_new.MapTr = _new.MapGO.GetComponent<RectTransform>();
		_new.MapTr.SetParent(BackGround.transform);
		_new.MapTr.localScale = Vector3.one;
		_new.MapGO.GetComponent<Image>().sprite = _sprite;

		objectsOnTheMap.Add(_new);
	}

	public void Remove(GameObject _worldGO)
	{
		// Setting i past Count after a match ends the loop, so only the first entry for this world
		// object is removed.
		for (i = 0; i < objectsOnTheMap.Count; i++)
		{
			if (objectsOnTheMap[i].WorldGO == _worldGO)
			{
				Destroy(objectsOnTheMap[i].MapGO);
				objectsOnTheMap.RemoveAt(i);
				i = objectsOnTheMap.Count + 10;
			}
		}
	}

	private void Start()
	{
		Player = MissionManager.Instance.controlableVehicle.transform;
	}

	private void Update()
	{
		// World x maps to panel x and world z to panel y. For example, Kx = 2, Dx = 10 and player
		// x = 5 give a panel x of -20.
		BackGround.anchoredPosition = new Vector2(Player.position.x * -Kx - Dx, Player.position.z * -Ky - Dy);
		PlayersMark.eulerAngles = new Vector3(0, 0, -Player.eulerAngles.y);
		for (i = 0; i < objectsOnTheMap.Count; i++)
		{
			objectOnTheMap = objectsOnTheMap[i];
			objectOnTheMap.MapTr.anchoredPosition = new Vector2(objectOnTheMap.WorldTr.position.x * Kx + Dx, objectOnTheMap.WorldTr.position.z * Ky + Dy);
			// The panel and icon positions add up so that the D offsets cancel, leaving K times
			// the object's offset from the player. For example, with K = 1 and an object 30,40
			// away, the sum is 30,40 with a squared length of 2500.
			if (Vector3.SqrMagnitude(BackGround.anchoredPosition + objectOnTheMap.MapTr.anchoredPosition)  > RadarSqrRadius)
			{
				// Places the icon CircleRadarRadius along that direction and subtracts the panel
				// offset to return to panel coordinates. A radius of 20 puts the example at 12,16
				// from the player.
				objectOnTheMap.MapTr.anchoredPosition = -BackGround.anchoredPosition + CircleRadarRadius * (BackGround.anchoredPosition + objectOnTheMap.MapTr.anchoredPosition).normalized; 
			}
		}
	}

	[System.Serializable]
	public class ObjectOnTheMap
	{
		public GameObject MapGO;
		public RectTransform MapTr;
		public GameObject WorldGO;
		public Transform WorldTr;
	}
}
