/*
 * Starts the home scene. Awake starts the background music. Start initialises the UI manager and
 * pushes the home context. When returning from the game scene, it also pushes the stage select
 * context on top.
 */
using UnityEngine;
using ZendaRa;

public class HomeSceneManager : MonoBehaviour
{
    void Awake()
    {
        AudioManager.Instance.PlayMusic("BGM");
    }

    void Start()
    {
        Singleton<UIManager>.Instance.Init();
        if (ZendaRa.Singleton<ZendaRa.SMSceneManager>.Instance.LastScene == "GameScene")
        {
            ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Push(new HomeSceneContext());
            ZendaRa.Singleton<ContextManager>.Instance.Push(new StageSelectContext());
        }
        else if (ZendaRa.Singleton<ZendaRa.SMSceneManager>.Instance.LastScene == "ChangeScene")
        {
            ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Push(new HomeSceneContext());
        }
        else
        {
            ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Push(new HomeSceneContext());
        }


    }

    void OnDisable()
    {
        AudioManager.Instance.StopMusic();
    }
}
