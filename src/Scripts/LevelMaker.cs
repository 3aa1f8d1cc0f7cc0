/*
 * Owns the grid of Tile components indexed by cell position and edits it as a whole. It loads a
 * Level onto the grid, exports the grid as a TileInfo list, flood-fills, shifts and looks up
 * neighbours. LoadLevel clears every cell, applies the level's tiles, sorts batteries, lamps and
 * logic gates into lists, and finally hard-resets every tile. Awake fills the array from existing
 * child tiles, while CreateGrid rebuilds the children from the prefab; one of them must run before
 * the other methods use editorTiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMaker : Singleton<LevelMaker>
{
    public GameObject tileObject;

    /// <summary>
    /// Indexed [x, y]. Every cell needs a Tile before LoadLevel, GetTiles, ResetAll or
    /// UpdateOldPowerState run, since they visit each one.
    /// </summary>
    [SerializeField]
    private Tile[,] editorTiles = new Tile[GameController.GridXSize, GameController.GridYSize];

    /// <summary>
    /// Eight neighbour offsets listed in order around the cell, starting at (0, -1); GetShift uses
    /// them.
    /// </summary>
    private List<Vector2I> rotations = new List<Vector2I>();

    public TileTypes SelectedType { get; set; }

    public List<Tile> Batteries { get; private set; }

    public List<Tile> Lamps { get; private set; }

    public List<Tile> Logics { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        foreach (var tile in GetComponentsInChildren<Tile>())
        {
            // Each child tile is filed under the position stored in its Info, so children need
            // distinct in-range positions.
            editorTiles[tile.Info.position.x, tile.Info.position.y] = tile;
        }

        rotations.Add(new Vector2I(0, -1));
        rotations.Add(new Vector2I(1, -1));
        rotations.Add(new Vector2I(1, 0));
        rotations.Add(new Vector2I(1, 1));
        rotations.Add(new Vector2I(0, 1));
        rotations.Add(new Vector2I(-1, 1));
        rotations.Add(new Vector2I(-1, 0));
        rotations.Add(new Vector2I(-1, -1));
    }

    public void CreateGrid()
    {
        // A fresh array is made and all current children are destroyed, so no old tile stays in
        // the grid.
        editorTiles = new Tile[GameController.GridXSize, GameController.GridYSize];

        transform.RemoveAllChild();

        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                Tile editorTile = Instantiate<GameObject>(tileObject).GetComponent<Tile>();
                editorTile.gameObject.transform.SetParent(gameObject.transform);
                // Grid y maps to the local z axis, which lays the grid flat with one unit per
                // cell.
                editorTile.gameObject.transform.localPosition = new Vector3(x, 0, y);
                editorTile.gameObject.transform.localScale = Vector3.one;

                editorTile.Info.position = new Vector2I(x, y);

                editorTiles[x, y] = editorTile;
            }
        }
    }

    public bool InMap(int x, int y)
    {
        if (x < 0 || y < 0)
            return false;

        if (x >= GameController.GridXSize || y >= GameController.GridYSize)
            return false;

        return true;
    }

    public void LoadLevel(Level level)
    {
        // New lists are made on each load, so they hold only this level's tiles.
        Batteries = new List<Tile>();
        Lamps = new List<Tile>();
        Logics = new List<Tile>();

        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                // Every cell is cleared first, so cells absent from level.tiles end up Empty.
                editorTiles[x, y].SetType(TileTypes.Empty);
            }
        }

        foreach (var tile in level.tiles)
        {
            editorTiles[tile.position.x, tile.position.y].SetType(tile.tileType);
            editorTiles[tile.position.x, tile.position.y].SetRotation(tile.tileRotation);

            editorTiles[tile.position.x, tile.position.y].Info.connected1 = tile.connected1;
            editorTiles[tile.position.x, tile.position.y].Info.connected2 = tile.connected2;
            editorTiles[tile.position.x, tile.position.y].Info.connected3 = tile.connected3;
            editorTiles[tile.position.x, tile.position.y].Info.connected4 = tile.connected4;

            if (tile.tileType == TileTypes.Battery)
            {
                Batteries.Add(editorTiles[tile.position.x, tile.position.y]);
            }

            if (tile.tileType == TileTypes.LampRed || tile.tileType == TileTypes.LampGreen || tile.tileType == TileTypes.LampBlue)
            {
                Lamps.Add(editorTiles[tile.position.x, tile.position.y]);
            }

            if (tile.tileType == TileTypes.Or || tile.tileType == TileTypes.And || tile.tileType == TileTypes.Xor)
            {
                Logics.Add(editorTiles[tile.position.x, tile.position.y]);
            }
        }

        // A hard reset of every tile runs once all types, rotations and connections are set.
        ResetAll(true);
    }

    public List<TileInfo> GetTiles()
    {
        // Exports every cell, Empty ones included, row by row with y outer, giving GridXSize *
        // GridYSize entries.
        var list = new List<TileInfo>();

        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                list.Add(editorTiles[x, y].Info.GetCopy());
            }
        }

        return list;
    }

    public List<Tile> GetCrossTiles(Vector2I pos)
    {
        // Returns up to four orthogonal neighbours in the order +x, -x, +y, -y; off-grid cells are
        // skipped, so a corner gives two.
        var list = new List<Tile>();

        if (InMap(pos.x + 1, pos.y))
            list.Add(editorTiles[pos.x + 1, pos.y]);

        if (InMap(pos.x - 1, pos.y))
            list.Add(editorTiles[pos.x - 1, pos.y]);

        if (InMap(pos.x, pos.y + 1))
            list.Add(editorTiles[pos.x, pos.y + 1]);

        if (InMap(pos.x, pos.y - 1))
            list.Add(editorTiles[pos.x, pos.y - 1]);

        return list;
    }

    public Tile GetTileByPosition(Vector2I pos)
    {
        // Returns null for positions off the grid instead of throwing.
        if (!InMap(pos.x, pos.y))
            return null;

        return editorTiles[pos.x, pos.y];
    }

    public void SetTypeToTile(Vector2I pos, TileTypes type)
    {
        editorTiles[pos.x, pos.y].SetType(type);
    }

    public void ResetAll(bool hard)
    {
        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                editorTiles[x, y].Reset(hard);
            }
        }
    }

    public void SetTypeAround(Vector2I pos, TileTypes type)
    {
        SetTypeToTile(new Vector2I(pos.x, pos.y + 1), type);
        SetTypeToTile(new Vector2I(pos.x, pos.y - 1), type);
        SetTypeToTile(new Vector2I(pos.x + 1, pos.y), type);
        SetTypeToTile(new Vector2I(pos.x - 1, pos.y), type);

        SetTypeToTile(new Vector2I(pos.x - 1, pos.y + 1), type);
        SetTypeToTile(new Vector2I(pos.x - 1, pos.y - 1), type);
        SetTypeToTile(new Vector2I(pos.x + 1, pos.y + 1), type);
        SetTypeToTile(new Vector2I(pos.x + 1, pos.y - 1), type);
    }

    public void UpdateOldPowerState()
    {
        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                editorTiles[x, y].RefreshOldState();
            }
        }
    }

    /// <summary>
    /// Rotates a neighbour offset by two list places per rotation step, a quarter turn. Example:
    /// (1, 0) is index 2; with (int)rotation 1 the index becomes 4, giving (0, 1); with 3 it
    /// becomes 8, which wraps to 0, giving (0, -1).
    /// </summary>
    public Vector2I GetShift(Vector2I vec, TileRotation rotation)
    {
        int index = rotations.IndexOf(vec);
        index += 2 * (int)rotation;

        // One subtraction is enough for rotation values 0 to 3, since the highest index reached is
        // 7 + 6 = 13.
        if (index >= rotations.Count)
            index -= rotations.Count;

        return rotations[index];
    }

    /// <summary>
    /// Recursive four-way flood fill that retypes the connected region sharing the start cell's
    /// type.
    /// </summary>
    public void FillTiles(Vector2I pos, TileTypes type)
    {
        var oldType = editorTiles[pos.x, pos.y].Info.tileType;
        // Returning here when the cell already has the target type also ends the recursion,
        // because filled cells no longer match oldType.
        if (oldType == type)
            return;
        editorTiles[pos.x, pos.y].SetType(type);

        if (pos.x > 0 && editorTiles[pos.x - 1, pos.y].Info.tileType == oldType)
        {
            FillTiles(pos + new Vector2I(-1, 0), type);
        }

        if (pos.x < GameController.GridXSize - 1 && editorTiles[pos.x + 1, pos.y].Info.tileType == oldType)
        {
            FillTiles(pos + new Vector2I(1, 0), type);
        }

        if (pos.y > 0 && editorTiles[pos.x, pos.y - 1].Info.tileType == oldType)
        {
            FillTiles(pos + new Vector2I(0, -1), type);
        }

        if (pos.y < GameController.GridYSize - 1 && editorTiles[pos.x, pos.y + 1].Info.tileType == oldType)
        {
            FillTiles(pos + new Vector2I(0, 1), type);
        }
    }

    public void ShiftLevel(Vector2I vec)
    {
        // The shifted grid is built in a separate matrix first, so reads never see cells that were
        // already overwritten.
        TileInfo[,] levelMatrix = new TileInfo[GameController.GridXSize, GameController.GridYSize];
        var back = new Vector2I(-vec.x, -vec.y);

        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                // Cell (x, y) takes the contents of (x + vec.x, y + vec.y), so content moves by
                // -vec; sources off the grid become Empty.
                if (x + vec.x < GameController.GridXSize && y + vec.y < GameController.GridYSize && x + vec.x >= 0 && y + vec.y >= 0)
                {
                    levelMatrix[x, y] = editorTiles[x + vec.x, y + vec.y].Info.GetCopy();
                }
                else
                {
                    levelMatrix[x, y] = new TileInfo { tileType = TileTypes.Empty };
                }
            }
        }

        for (int y = 0; y < GameController.GridYSize; y++)
        {
            for (int x = 0; x < GameController.GridXSize; x++)
            {
                editorTiles[x, y].SetType(levelMatrix[x, y].tileType);
                editorTiles[x, y].SetRotation(levelMatrix[x, y].tileRotation);

                // Connection values are offset by the same -vec that the tiles move by.
                editorTiles[x, y].Info.connected1 = levelMatrix[x, y].connected1 + back;
                editorTiles[x, y].Info.connected2 = levelMatrix[x, y].connected2 + back;
                editorTiles[x, y].Info.connected3 = levelMatrix[x, y].connected3 + back;
                editorTiles[x, y].Info.connected4 = levelMatrix[x, y].connected4 + back;
            }
        }
    }
}
