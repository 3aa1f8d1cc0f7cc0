/*
 * Defines the board's tile kinds and rotations, and the per-cell component that displays them.
 * TileInfo holds a tile's type, rotation, grid position and four connected positions, and GetCopy
 * builds a new TileInfo from the same field values. SetType switches on the child objects for the
 * new type and re-links solder with the tiles LevelMaker returns around it, while SetRotation
 * turns the rotatable models. The power methods are empty virtual hooks. IsUpdated reports whether
 * power changed since the last RefreshOldState.
 */
using UnityEngine;
using System;

public enum TileTypes 
{
	Empty,
	Solid,
	CellEmpty,
	CellFilled,
	ChildSolid,
	ChildReceive,

	LampRed,
	LampGreen,
	LampBlue,

	Battery,

	Storage1,
	Storage2,
	Storage3,
	Switch,
	Or,
	And,
	Xor,
	CellLocked,
	Condenser1

}

public enum TileRotation
{
	Up = 0,
	Right = 1,
	Down = 2,
	Left = 3
}

[Serializable]
public class TileInfo
{
	public TileTypes tileType;
	public TileRotation tileRotation;
	public Vector2I position = new Vector2I();
	/// <summary>
	/// For And, Or and Xor tiles, connected1 and connected2 name the tiles that IsUpdated consults.
	/// </summary>
	public Vector2I connected1 = new Vector2I();
	public Vector2I connected2 = new Vector2I();
	public Vector2I connected3 = new Vector2I();
	public Vector2I connected4 = new Vector2I();



	public TileInfo GetCopy()
	{
		return new TileInfo { 
			position = position, 
			tileType = tileType, 
			tileRotation = tileRotation,
			connected1 = connected1,
			connected2 = connected2,
			connected3 = connected3,
			connected4 = connected4};
	}
}

public class Tile : MonoBehaviour 
{
	[SerializeField]
	private TileInfo tileInfo = new TileInfo();
	public GameObject emptyCell;
	public GameObject emptyBase;
	public GameObject cellBase;
	public GameObject childBase;
	public GameObject battery;
	public GameObject redLamp;
	public GameObject greenLamp;
	public GameObject blueLamp;

	public GameObject storage1Object;
	public GameObject condenserObject;
	public GameObject switchObject;
	public GameObject orObject;
	public GameObject andObject;
	public GameObject xorObject;
	public GameObject brokenObject;

	public GameObject solderObject;
	public GameObject solderUp;
	public GameObject solderDown;
	public GameObject solderLeft;
	public GameObject solderRight;
	public GameObject solderCenter;

	public Material[] solidMaterials;
	public Material[] baseMaterials;

	/// <summary>
	/// Backs IsPower. Setting the property also calls UpdatePowerState, but writing this field
	/// directly does not.
	/// </summary>
	protected bool isPower = false;

	public Material lampDefRed;
	public Material lampDefGreen;
	public Material lampDefBlue;

	public Material lampRed;
	public Material lampGreen;
	public Material lampBlue;

	public Material solderDef;
	public Material solderPower;
		
	/// <summary>
	/// A single value shared by all tiles, settable only by Tile and its subclasses.
	/// </summary>
	public static Tile HoveredTile
	{
		get; 
		protected set;
	}


	public TileInfo Info
	{
		get { return tileInfo; }
	}

	public bool IsPower
	{
		get { return isPower; }
		protected set { 
			isPower = value;
			UpdatePowerState ();
		}
	}

	/// <summary>
	/// True for the same three types that show solderObject in RefreshState. RefreshSolder joins
	/// arms only between neighbours that are both solder tiles.
	/// </summary>
	public bool IsSolder
	{
		get 
		{
			return Info.tileType == TileTypes.CellFilled
				|| Info.tileType == TileTypes.ChildReceive
				|| Info.tileType == TileTypes.CellLocked;
		}
	}

	/// <summary>
	/// The power value saved by the last RefreshOldState. IsUpdated compares it with IsPower.
	/// </summary>
	public bool IsPowerOld
	{
		get;
		protected set;
	}

	public bool IsBroken
	{
		get;
		protected set;
	}

	private void Awake()
	{
		SetType (TileTypes.Empty);
	}



	public void SetPosition(int x, int y)
	{
		tileInfo.position = new Vector2I (x, y);
	}

	public void SetType(TileTypes type)
	{
		// Solid and ChildSolid tiles get a random material from their array. With an empty array,
		// the prefab's material is kept.
		if (type == TileTypes.Solid && solidMaterials.Length > 0) 
		{
			emptyBase.GetComponent<Renderer> ().sharedMaterial = solidMaterials [UnityEngine.Random.Range (0, solidMaterials.Length)];
		}

		if (type == TileTypes.ChildSolid && baseMaterials.Length > 0) 
		{
			childBase.GetComponent<Renderer> ().sharedMaterial = baseMaterials [UnityEngine.Random.Range (0, baseMaterials.Length)];
		}

		// The type must be stored before RefreshState runs, because it reads the type back from
		// Info.
		tileInfo.tileType = type;
		RefreshState ();
	}

	public void SetRotation(TileRotation rot)
	{
		tileInfo.tileRotation = rot;
		RefreshRotation ();
	}

	/// <summary>
	/// Reset, Power, UpdatePowerState and SecondPass have empty bodies in Tile.
	/// </summary>
	public virtual void Reset(bool hard) 
	{
	}
		

	public virtual void Power(bool reverse)
	{
	}

	public virtual void UpdatePowerState()
	{
	}
		

	public virtual void SecondPass()
	{
	}
		
	/// <summary>
	/// A logic gate reports a change if either of its connected tiles changed, checked recursively,
	/// and ignores its own power. Any other tile compares IsPower with IsPowerOld. For example, a
	/// lamp whose power went from false to true since RefreshOldState returns true.
	/// </summary>
	public virtual bool IsUpdated()
	{
		if (Info.tileType == TileTypes.And) 
		{
			return Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected1).IsUpdated ()
				|| Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected2).IsUpdated ();
		}

		if (Info.tileType == TileTypes.Or) 
		{
			return Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected1).IsUpdated ()
				|| Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected2).IsUpdated ();
		}

		if (Info.tileType == TileTypes.Xor) 
		{
			return Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected1).IsUpdated ()
				|| Singleton<LevelMaker>.Instance.GetTileByPosition (Info.connected2).IsUpdated ();
		}

		return IsPower != IsPowerOld;
	}

	public void RefreshOldState()
	{
		IsPowerOld = IsPower;
	}



	/// <summary>
	/// Storage1 to Storage3 share one model, and the lamps are toggled through their parent
	/// objects. childBase is on for every type except Empty, Solid, CellEmpty and CellFilled.
	/// </summary>
	private void RefreshState()
	{
		emptyBase.SetActive (Info.tileType == TileTypes.Solid);
		cellBase.SetActive (Info.tileType == TileTypes.CellEmpty || Info.tileType == TileTypes.CellFilled);
		solderObject.SetActive (Info.tileType == TileTypes.CellFilled || Info.tileType == TileTypes.ChildReceive || Info.tileType == TileTypes.CellLocked);
		childBase.SetActive (Info.tileType != TileTypes.Empty && Info.tileType != TileTypes.Solid && Info.tileType != TileTypes.CellEmpty && Info.tileType != TileTypes.CellFilled);
		battery.SetActive (Info.tileType == TileTypes.Battery);
		redLamp.transform.parent.gameObject.SetActive (Info.tileType == TileTypes.LampRed);
		greenLamp.transform.parent.gameObject.SetActive (Info.tileType == TileTypes.LampGreen);
		blueLamp.transform.parent.gameObject.SetActive (Info.tileType == TileTypes.LampBlue);
		storage1Object.SetActive(Info.tileType == TileTypes.Storage1 || Info.tileType == TileTypes.Storage2 || Info.tileType == TileTypes.Storage3);
		condenserObject.SetActive (Info.tileType == TileTypes.Condenser1);
		switchObject.SetActive (Info.tileType == TileTypes.Switch);
		orObject.SetActive (Info.tileType == TileTypes.Or);
		andObject.SetActive (Info.tileType == TileTypes.And);
		xorObject.SetActive (Info.tileType == TileTypes.Xor);

		if (emptyCell != null) 
		{
			emptyCell.SetActive (Info.tileType == TileTypes.Empty);
		}

		// A non-Empty tile redoes its own solder arms, then those of the tiles GetCrossTiles
		// returns, so joins on both sides match the new type. Null entries in that list are
		// skipped.
		if (Info.tileType != TileTypes.Empty) 
		{
			RefreshSolder ();
			var tiles = Singleton<LevelMaker>.Instance.GetCrossTiles (Info.position);
			tiles.ForEach (t =>
				{
					if (t != null) 
					{
						t.RefreshSolder ();
					}
				}
			);
		}
	}

	public void RefreshSolder()
	{
		if (IsSolder) 
		{
			// The upper neighbour is null-checked, while the other three sides are checked with
			// InMap first. A side outside the map keeps its arm's previous state.
			var t = Singleton<LevelMaker>.Instance.GetTileByPosition(Info.position + new Vector2I(0, 1));
			solderUp.SetActive (t != null && t.IsSolder);
			if (Singleton<LevelMaker>.Instance.InMap (Info.position.x, Info.position.y - 1)) 
			{
				solderDown.SetActive (Singleton<LevelMaker>.Instance.GetTileByPosition (Info.position + new Vector2I(0, -1)).IsSolder);
			}
			if (Singleton<LevelMaker>.Instance.InMap (Info.position.x + 1, Info.position.y)) 
			{
				solderRight.SetActive (Singleton<LevelMaker>.Instance.GetTileByPosition (Info.position + new Vector2I(1, 0)).IsSolder);
			}
			if (Singleton<LevelMaker>.Instance.InMap (Info.position.x - 1, Info.position.y)) 
			{
				solderLeft.SetActive (Singleton<LevelMaker>.Instance.GetTileByPosition (Info.position + new Vector2I(-1, 0)).IsSolder);
			}
		}
	}

	private void RefreshRotation()
	{
		// Each quarter turn is 90 degrees about the y axis, so Left (3) gives 270. Cell bases and
		// solder are not rotated.
		var rot = Quaternion.Euler (new Vector3 (0, 90 * (int)Info.tileRotation, 0));
		battery.transform.rotation = rot;
		storage1Object.transform.rotation = rot;
		switchObject.transform.rotation = rot;
		condenserObject.transform.rotation = rot;
		redLamp.transform.parent.transform.rotation = rot;
		greenLamp.transform.parent.transform.rotation = rot;
		blueLamp.transform.parent.transform.rotation = rot;
		orObject.transform.rotation = rot;
		andObject.transform.rotation = rot;
		xorObject.transform.rotation = rot;
	}
}
