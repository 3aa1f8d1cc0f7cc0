/*
 * Editor-mode tile that the level editor paints with the mouse. A left drag sets the editor's
 * selected type, or a Shift-click flood-fills with it. A right click copies this tile's type into
 * the editor, and a middle click rotates the tile. After a tile becomes a multi-cell part,
 * AddAddictionalTiles marks its surroundings ChildSolid. It then turns chosen neighbours into
 * ChildReceive tiles, linking the part and its receivers through the connected fields. Receiver
 * offsets are rotated with the tile through LevelMaker.GetShift.
 */
using UnityEngine;

public class EditorTile : Tile
{
    private void OnMouseOver()
    {
        HoveredTile = this;

        // Child cells belong to a parent part and cannot be edited on their own.
        if (this.Info.tileType == TileTypes.ChildReceive || this.Info.tileType == TileTypes.ChildSolid)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // Before a multi-cell part is overwritten, its surrounding footprint is reset to Solid
            // so no leftover child cells remain.
            if (Info.tileType == TileTypes.LampBlue ||
                Info.tileType == TileTypes.LampGreen ||
                Info.tileType == TileTypes.LampRed ||
                Info.tileType == TileTypes.Battery ||
                Info.tileType == TileTypes.Storage1 ||
                Info.tileType == TileTypes.Storage2 ||
                Info.tileType == TileTypes.Storage3 ||
                Info.tileType == TileTypes.Switch ||
                Info.tileType == TileTypes.And ||
                Info.tileType == TileTypes.Or ||
                Info.tileType == TileTypes.Xor ||
                Info.tileType == TileTypes.Condenser1
                )
            {
                Singleton<LevelMaker>.Instance.SetTypeAround(Info.position, TileTypes.Solid);
            }

            // GetMouseButtonDown makes the flood fill run once per click, while holding the button
            // and dragging paints tile by tile.
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0))
            {
                Singleton<LevelMaker>.Instance.FillTiles(Info.position, Singleton<LevelMaker>.Instance.SelectedType);
            }
            else
            {
                SetType(Singleton<LevelMaker>.Instance.SelectedType);

                AddAddictionalTiles();
            }

        }

        if (Input.GetMouseButton(1))
        {
            // Right click acts as a picker: it selects this tile's type as the current editor
            // brush.
            Singleton<LevelEditorPlay>.Instance.SelectType((int)Info.tileType);
        }

        if (Input.GetMouseButtonDown(2))
        {
            // Rotation cycles 0→1→2→3→0, so rotating from 3 wraps back to 0.
            var rotation = (int)Info.tileRotation;
            rotation++;
            if (rotation == 4)
            {
                rotation = 0;
            }

            SetRotation((TileRotation)rotation);

            // The footprint and receivers are rebuilt so that they follow the new rotation.
            AddAddictionalTiles();
        }
    }

    /// <summary>
    /// For each part, the whole surrounding area is set to ChildSolid first, and the receivers are
    /// placed afterwards. Reversing that order would let SetTypeAround overwrite the receivers.
    /// </summary>
    private void AddAddictionalTiles()
    {
        var type = this.Info.tileType;

        if (type == TileTypes.Switch)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
        }

        if (type == TileTypes.LampBlue || type == TileTypes.LampGreen || type == TileTypes.LampRed)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
            // The part stores its receiver's position and the receiver stores the part's, which is
            // how GameTile passes power between them.
            Info.connected1 = GetShift(0, -1);
            Tile tileBelow = Singleton<LevelMaker>.Instance.GetTileByPosition(GetShift(0, -1));
            tileBelow.Info.connected1 = Info.position;
            tileBelow.SetType(TileTypes.ChildReceive);
        }

        if (type == TileTypes.Battery)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
            Info.connected1 = GetShift(-1, 0);
            Tile t = Singleton<LevelMaker>.Instance.GetTileByPosition(GetShift(-1, 0));
            t.Info.connected1 = Info.position;
            t.SetType(TileTypes.ChildReceive);
        }

        if (type == TileTypes.Storage1)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
            Info.connected1 = GetShift(-1, 0);
            Info.connected2 = GetShift(+1, 0);

            Tile t = Singleton<LevelMaker>.Instance.GetTileByPosition(GetShift(-1, 0));
            t.SetType(TileTypes.ChildReceive);
            t.Info.connected1 = Info.position;

            t = Singleton<LevelMaker>.Instance.GetTileByPosition(GetShift(+1, 0));
            t.SetType(TileTypes.ChildReceive);
            t.Info.connected1 = Info.position;
        }

        if (type == TileTypes.Or || type == TileTypes.And || type == TileTypes.Xor)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
            // Gates take inputs at the two lower diagonals and send their output to the cell
            // above, stored in connected3, which GameTile.SecondPass drives.
            Info.connected1 = GetShift(-1, -1);
            Info.connected2 = GetShift(+1, -1);
            Info.connected3 = GetShift(0, +1);

            SetChildReceiver(-1, -1);
            SetChildReceiver(+1, -1);
            SetChildReceiver(0, +1);

        }

        if (type == TileTypes.Condenser1)
        {
            Singleton<LevelMaker>.Instance.SetTypeAround(this.Info.position, TileTypes.ChildSolid);
            Info.connected1 = GetShift(-1, 0); 
            Info.connected2 = GetShift(1, 0);

            SetChildReceiver(-1, 0);
            SetChildReceiver(1, 0);
        }
    }

    private void SetChildReceiver(int x, int y)
    {
        Tile t = Singleton<LevelMaker>.Instance.GetTileByPosition(GetShift(x, y));
        t.SetType(TileTypes.ChildReceive);
        t.Info.connected1 = Info.position;
    }

    /// <summary>
    /// The offset is rotated by the tile's rotation before being added, so for example (0,-1)
    /// points "below" in the tile's own frame.
    /// </summary>
    private Vector2I GetShift(int x, int y)
    {
        return Info.position + Singleton<LevelMaker>.Instance.GetShift(new Vector2I(x, y), Info.tileRotation);
    }
}
