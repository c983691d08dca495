/*
 * Scrolls a row of houses and streetlights leftward while the reels spin. SpinStartMessage starts
 * the scroll and the car, and WinSymbolsMessage stops both. Each running Update moves every sprite
 * left by SPEED units per second and spawns a streetlight every 2 to 5 seconds at the right bound.
 * It also fills houses up to drawBounds.xmax and moves items from the left end into pools for
 * reuse. The first Update runs even while stopped, so the street is filled once at startup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySlot;

public class MainBottomHousesController : MonoBehaviour
{
	[System.Serializable]
	public class DrawBounds
	{
		public float xmin;
		public float xmax;

	}

	int index;
	
	[SerializeField]
	List<Sprite> housesSprites;

	[SerializeField]
	Material baseMaterial;

	Material fixedMaterial;

	[SerializeField]
	DrawBounds drawBounds;

	[SerializeField]
	float yGround;

	[SerializeField]
	SpriteRenderer housePrefab;

	[SerializeField]
	SpriteRenderer streetlightPrefab;

	List<SpriteRenderer> houses = new List<SpriteRenderer>();
	List<SpriteRenderer> housesPool = new List<SpriteRenderer>();
	List<SpriteRenderer> streetlights = new List<SpriteRenderer>();
	List<SpriteRenderer> streetlightsPool = new List<SpriteRenderer>();

	bool inited;

	float streetLightTimer;

	[SerializeField]
	Animator car;

	bool stoped = true;

	float SPEED = 0.9f;

	/// <summary>
	/// Right edge in local units: centre plus half the sprite width. This relies on the scale of
	/// one set when an item is spawned.
	/// </summary>
	float getMaxX(SpriteRenderer house)
	{
		return house.transform.localPosition.x + house.sprite.bounds.size.x / 2;
	}

	float getMinX(SpriteRenderer house)
	{
		return house.transform.localPosition.x + house.sprite.bounds.size.x / 2;
	}

	float max
	{
		get
		{
			// With no houses, the first house starts at drawBounds.xmin.
			return houses.Count == 0 ? drawBounds.xmin : getMaxX(houses.Last());
		}
	}

	float min
	{
		get
		{
			return getMinX(houses[0]);
		}
	}

	void Awake()
	{
		// One clipped copy of the base material, limited to x from -1.35 to 0.8, is assigned to
		// both prefabs before any instance is created.
		fixedMaterial = new Material(baseMaterial);
		fixedMaterial.SetFloat("_xMin", -1.35f);
		fixedMaterial.SetFloat("_xMax", 0.8f);
		housePrefab.material = fixedMaterial;
		streetlightPrefab.material = fixedMaterial;
	}

	void Start()
	{
		car.speed = 0;
	}

	void SpinStartMessage()
	{
		stoped = false;
		car.speed = 1;
	}

	public void WinSymbolsMessage(List<WMWinInfo> infoList)
	{
		stoped = true;
		car.speed = 0;
	}

	void Update()
	{
		// inited lets exactly one Update through while stopped, which builds the initial street.
		if (inited && stoped)
		{
			return;
		}

		inited = true;

		foreach (var light in streetlights)
		{
			var pos = light.transform.transform.localPosition;
			pos.x -= SPEED * Time.deltaTime;
			light.transform.transform.localPosition = pos;
		}

		streetLightTimer -= Time.deltaTime;
		if (streetLightTimer < 0)
		{
			// Random.Range with floats picks the next delay anywhere from 2 to 5 seconds.
			streetLightTimer = Random.Range(2.0f, 5.0f);
			SpriteRenderer streetlight;
			if (streetlightsPool.Count == 0)
			{
				streetlight = Instantiate(streetlightPrefab);

				streetlight.transform.SetParent(transform);
				streetlight.transform.localScale = Vector3.one;
			}
			else
			{
				streetlight = streetlightsPool[0];
				streetlightsPool.RemoveAt(0);

			}

			// A light spawns just past the right bound with its base resting on yGround.
			streetlight.transform.localPosition = new Vector3(drawBounds.xmax + streetlight.sprite.bounds.size.x / 2,
			                                                 yGround + streetlight.sprite.bounds.size.y / 2, 0);
			streetlights.Add(streetlight);
		}

		foreach (var house in houses)
		{
			var pos = house.transform.transform.localPosition;
			pos.x -= SPEED * Time.deltaTime;
			house.transform.transform.localPosition = pos;
		}

		// Houses are laid edge to edge. Each centre goes half a width past the current right edge,
		// so max 1.0 with width 0.6 gives centre 1.3 and a new max of 1.6.
		while (max < drawBounds.xmax)
		{
			SpriteRenderer house;
			if (housesPool.Count == 0)
			{
				house = Instantiate(housePrefab);
		
				house.transform.SetParent(transform);
				house.transform.localScale = Vector3.one;
			}
			else
			{
				house = housesPool[0];
				housesPool.RemoveAt(0);

			}

			// The integer Random.Range excludes its upper bound, so any sprite in the list can be
			// chosen.
			Sprite sprite = housesSprites[Random.Range(0, housesSprites.Count)];

			house.sprite = sprite;
			house.name = index.ToString();
			index++;
			house.transform.localPosition = new Vector3(max + house.sprite.bounds.size.x / 2,
			                                                   yGround + house.sprite.bounds.size.y / 2, 0);

			houses.Add(house);
		}

		// Pooled items keep their old position until they are reused and placed again.
		while (min < drawBounds.xmin)
		{
			housesPool.Add(houses[0]);
			houses.RemoveAt(0);
		}

		while (streetlights.Count > 0 && getMinX(streetlights[0]) < drawBounds.xmin)
		{
			streetlightsPool.Add(streetlights[0]);
			streetlights.RemoveAt(0);
		}
	}

	
}
