/*
 * Play-mode tile that carries power and that the player paints. Power spreads recursively from
 * batteries through filled, locked and receiver cells into parts. Storages and condensers only
 * pass power on once enough charge has built up over ticks. SecondPass evaluates AND, OR and XOR
 * gates and drives each gate's output cell. A gate that switches more times in one tick than
 * GameController.CountBeforeBreak breaks and turns its output off. Reset(false) clears per-tick
 * state, and Reset(true) also clears charge and the broken state.
 */
using UnityEngine;

public class GameTile : Tile
{
    /// <summary>
    /// Counts the ticks in which this tile was reached by power; it survives soft resets.
    /// </summary>
    private int charge = 0;
    /// <summary>
    /// Stops charge from rising more than once per tick, however many paths reach this tile.
    /// </summary>
    private bool hasCharge = false;
    /// <summary>
    /// Number of SecondPass calls since the last reset, used for the break limit.
    /// </summary>
    private int switchesCount = 0;

    private void Start()
    {
        Reset(true);
    }

    /// <summary>
    /// reverse = false turns power on and true turns it off.
    /// </summary>
    public override void Power(bool reverse)
    {
        if (IsBroken)
        {
            return;
        }

        // Returning when the tile is already in the requested state is what ends the recursion
        // through connected cells, including cycles.
        if (IsPower && reverse == false)
        {
            return;
        }

        if (!IsPower && reverse)
        {
            return;
        }
        
        if (!hasCharge)
        {
            charge++;
            hasCharge = true;
        }

        // The state is set before passing power on, so neighbours that recurse back to this tile
        // stop at the checks above.
        IsPower = !reverse;

        if (this.Info.tileType == TileTypes.CellFilled || this.Info.tileType == TileTypes.ChildReceive || this.Info.tileType == TileTypes.CellLocked)
        {
            var tiles = Singleton<LevelMaker>.Instance.GetCrossTiles(Info.position);

            tiles.ForEach(t => { t.Power(reverse); });

            // A receiver also passes power to the part it belongs to, stored in connected1.
            if (this.Info.tileType == TileTypes.ChildReceive)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(this.Info.connected1).Power(reverse);
            }
        }

        if (this.Info.tileType == TileTypes.Battery)
        {
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).Power(reverse);
        }

        // Storage1 passes power from the second powered tick onward; Storage2 needs 3 and Storage3
        // needs 4.
        if (this.Info.tileType == TileTypes.Storage1 && charge >= 2)
        {
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).Power(reverse);
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).Power(reverse);
        }

        if (this.Info.tileType == TileTypes.Storage2 && charge >= 3)
        {
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).Power(reverse);
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).Power(reverse);
        }

        if (this.Info.tileType == TileTypes.Storage3 && charge >= 4)
        {
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).Power(reverse);
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).Power(reverse);
        }

        // The condenser empties once it fires, so it passes power on every second tick in which it
        // is powered: charge 1, then 2 (fires and resets to 0), then 1.
        if (this.Info.tileType == TileTypes.Condenser1 && charge >= 2)
        {
            charge = 0;
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).Power(reverse);
            Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).Power(reverse);
        }
    }

    /// <summary>
    /// Board painting is blocked while powered, and a click only plays an error sound.
    /// </summary>
    private void OnMouseOver()
    {
        if (Singleton<GameController>.Instance.IsPower)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SoundsController.Play("ui_error");
            }

            return;
        }

        if (Input.GetMouseButton(0))
        {
            // The first cell clicked in a drag sets the direction: pressing on a filled cell
            // selects erasing, and the rest of the drag then clears only filled cells.
            if (Singleton<GameController>.Instance.CurrentBrush == TileTypes.Empty)
            {
                if (Info.tileType == TileTypes.CellFilled)
                {
                    Singleton<GameController>.Instance.CurrentBrush = TileTypes.CellEmpty;
                }

                if (Info.tileType == TileTypes.CellEmpty)
                {
                    Singleton<GameController>.Instance.CurrentBrush = TileTypes.CellFilled;
                }
            }

            if (Info.tileType == TileTypes.CellFilled && Singleton<GameController>.Instance.CurrentBrush == TileTypes.CellEmpty)
            {
                SetType(TileTypes.CellEmpty);
                SoundsController.Play("placing");
                return;
            }

            if (Info.tileType == TileTypes.CellEmpty && Singleton<GameController>.Instance.CurrentBrush == TileTypes.CellFilled)
            {
                SetType(TileTypes.CellFilled);
                SoundsController.Play("placing");
                return;
            }
            
        }
    }

    public override void Reset(bool hard)
    {
        IsPower = false;
        IsPowerOld = false;
        hasCharge = false;
        switchesCount = 0;
        if (hard)
        {
            charge = 0;
            IsBroken = false;
            brokenObject.SetActive(false);
        }
    }

    /// <summary>
    /// All lamp and solder objects are updated from IsPower whatever this tile's type is.
    /// </summary>
    public override void UpdatePowerState()
    {
        redLamp.GetComponent<Renderer>().sharedMaterial = IsPower ? lampRed : lampDefRed;
        blueLamp.GetComponent<Renderer>().sharedMaterial = IsPower ? lampBlue : lampDefBlue;
        greenLamp.GetComponent<Renderer>().sharedMaterial = IsPower ? lampGreen : lampDefGreen;
        solderCenter.GetComponent<Renderer>().sharedMaterial = IsPower ? solderPower : solderDef;
        solderUp.GetComponent<Renderer>().sharedMaterial = IsPower ? solderPower : solderDef;
        solderDown.GetComponent<Renderer>().sharedMaterial = IsPower ? solderPower : solderDef;
        solderLeft.GetComponent<Renderer>().sharedMaterial = IsPower ? solderPower : solderDef;
        solderRight.GetComponent<Renderer>().sharedMaterial = IsPower ? solderPower : solderDef;
    }

    public override void SecondPass()
    {
        if (IsBroken)
        {
            return;
        }

        switchesCount++;

        // With the default limit of 6, the seventh switch within one tick breaks the gate. Raising
        // the shared limit by 4 makes the next break harder.
        if (switchesCount > Singleton<GameController>.Instance.CountBeforeBreak)
        {
            Debug.Log("Broken!");
            IsBroken = true;
            IsPower = false;
            brokenObject.SetActive(true);
            Singleton<GameController>.Instance.CountBeforeBreak += 4;

            // A broken gate switches its output off.
            if (this.Info.tileType == TileTypes.And)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }

            if (this.Info.tileType == TileTypes.Or)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }

            if (this.Info.tileType == TileTypes.Xor)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }
            return;
        }
        if (this.Info.tileType == TileTypes.And)
        {
            if (Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).IsPower &&
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).IsPower)
            {
                // The output cell is powered on only when both inputs are on; otherwise it is
                // switched off.
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(false);
            }
            else
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }
        }

        if (this.Info.tileType == TileTypes.Or)
        {
            if (Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).IsPower ||
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).IsPower)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(false);
            }
            else
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }
        }

        if (this.Info.tileType == TileTypes.Xor)
        {
            if (Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected1).IsPower ^
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected2).IsPower)
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(false);
            }
            else
            {
                Singleton<LevelMaker>.Instance.GetTileByPosition(Info.connected3).Power(true);
            }
        }
    }
}
