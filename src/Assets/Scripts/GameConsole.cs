/*
 * Number keys 1 to 6 load levels 0 to 5 straight away through GameController.LoadLevel, skipping
 * the level-select UI.
 */
using UnityEngine;

public class GameConsole : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Singleton<GameController>.Instance.LoadLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Singleton<GameController>.Instance.LoadLevel(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Singleton<GameController>.Instance.LoadLevel(2);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Singleton<GameController>.Instance.LoadLevel(3);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Singleton<GameController>.Instance.LoadLevel(4);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Singleton<GameController>.Instance.LoadLevel(5);
        }
    }
}
