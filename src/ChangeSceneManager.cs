/*
 * Starts the dress-up scene. Awake plays "BGM" and publishes this instance through the static
 * field. Start instantiates a background prefab, initialises the UI manager and pushes the
 * dress-up view context. The music stops when the component is disabled.
 */
using UnityEngine;
using System;
using ZendaRa;

public class ChangeSceneManager : MonoBehaviour
{
    public static ChangeSceneManager instance;

    private void Awake()
    {
        AudioManager.Instance.PlayMusic("BGM");
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        string str = Convert.ToString(GameData.Instance.dataUnion.currentEnterProcess);
        // Only the last decimal digit picks the prefab; a currentEnterProcess of 104 loads
        // Prefab/Background/4.
        GameObject bg = Resources.Load("Prefab/Background/" + str.Substring(str.Length-1,1)) as GameObject;

        GameObject go = GameObject.Instantiate(bg);

        Singleton<UIManager>.Instance.Init();
        Singleton<ZendaRa.ContextManager>.Instance.Push(new ChangeSceneViewContext());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDisable()
    {
        AudioManager.Instance.StopMusic();
    }
}
