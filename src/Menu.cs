/*
 * Ready-up screen: the hero readies with Action1 on the person device or Space, and the ghost with
 * Action1 on the ghost device or a left click. The game scene loads once both are ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

public class Menu : BaseMonoBehaviour
{
    public Transform ghostReadyContainer;
    public Transform ghostUnreadyContainer;
    public Transform heroReadyContainer;
    public Transform heroUnreadyContainer;

    bool heroReady;
    bool ghostReady;

    public void Awake()
    {
        // Ready markers start hidden, and readiness can only be set, never withdrawn.
        heroReadyContainer.gameObject.SetActive(false);
        ghostReadyContainer.gameObject.SetActive(false);
    }

    public void Update()
    {
        // The device count guards the indexing: one device is enough for the hero check, and two
        // are needed for the ghost check.
        if ((InputManager.Devices.Count >= 1 && InputManager.Devices[ControllerData.personDevice].Action1.WasPressed) || Input.GetKeyDown(KeyCode.Space))
        {
            heroReadyContainer.gameObject.SetActive(true);
            heroUnreadyContainer.gameObject.SetActive(false);
            heroReady = true;
        }
        if ((InputManager.Devices.Count >= 2 && InputManager.Devices[ControllerData.ghostDevice].Action1.WasPressed) || Input.GetMouseButtonDown(0))
        {
            ghostReadyContainer.gameObject.SetActive(true);
            ghostUnreadyContainer.gameObject.SetActive(false);
            ghostReady = true;
        }

        if (heroReady && ghostReady)
        {
            SceneManager.LoadScene("game");
        }
    }
}
