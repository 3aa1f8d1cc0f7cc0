/*
 * Button that sets the simulation speed to its own value. It disables itself whenever the current
 * speed equals that value, so among several such buttons only the other speeds stay clickable.
 */
using UnityEngine;

public class SimulationSpeedButton : Button3D
{
    public float speed = 0.75f;

    protected override void Awake()
    {
        base.Awake();
        Singleton<GameController>.Instance.onSimulationSpeedChanged += OnSpeedChanged;
    }

    private void OnSpeedChanged(float simulationSpeed)
    {
        if (simulationSpeed == speed)
        {
            IsActive = false;
            meRenderer.sharedMaterial = disableMaterial;
        }
        else
        {
            IsActive = true;
            meRenderer.sharedMaterial = enableMaterial;
        }
    }

    protected override void OnPress()
    {
        base.OnPress();
        Singleton<GameController>.Instance.SetSimulationSpeed(speed);
    }
}
