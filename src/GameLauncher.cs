/*
 * Creates a Game from its prefab when this object wakes and starts the session with Init.
 */
using UnityEngine;
public class GameLauncher : MonoBehaviour
{
	public Game gamePrefab;
	public void Awake()
	{
		Game game = Instantiate(gamePrefab);
		game.Init();
	}
}
