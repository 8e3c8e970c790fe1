/*
 * Builds a puzzle scene from GameData: it spawns the stage's characters, lays the stage's property
 * prefabs in equal slots along a shelf between two anchors, and turns touches into drags of the
 * one property whose turn it is. The turn is held in currentUsingPropertyIndex, which
 * SetCurrentPropertyIndex advances and the touch-down handlers compare against by property id. A
 * branch stage, entered through the EnterBranchStage event, spawns its own character and
 * properties under the Point child of branchStageParentPoint and takes over touch routing until
 * DeleteBrancheStageObject restores the main stage's index and character. Awake records the
 * anchors that Start's layout depends on.
 */
using System;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using System.Collections.Generic;
using ZendaRa.UI;
using ZendaRa.UI.TableData;
using DG.Tweening;

public class GameSceneManager : MonoBehaviour {    
    /// <summary> Singleton </summary>
    public static GameSceneManager instance;

    /// <summary> The trigger </summary>
    private Trigger trigger;

    /// <summary>
    /// Index into whichever property list is active, the branch list while isEnterBranchStage is
    /// set and the main list otherwise; each load resets it to 0.
    /// </summary>
    public int currentUsingPropertyIndex;

    /// <summary>
    /// Holds the main stage's index while a branch stage is open, so DeleteBrancheStageObject can
    /// put it back.
    /// </summary>
    private int currentUsingPropertyIndexTemp;

    [HideInInspector]
    public bool isClickOnProperty;

    public bool isClickOnRightProperty;

    /// <summary> The current stage's all properties, 1 is 1st property, 2 is 2rd property </summary>
    private List<GameObject> currentStageProperites;

    /// <summary> The current brunch stage's all properties, 1 is 1st property, 2 is 2rd property </summary>
    private List<GameObject> currentBrunchStageProperties;

    /// <summary>
    /// Chooses which list the touch-down handlers and SetCurrentPropertyIndex work on.
    /// </summary>
    private bool isEnterBranchStage;

    /// <summary> The brunch  stage parent point's object, for case chcek </summary>
    public GameObject branchStageParentPoint;

    /// <summary> 物品架左侧物品锚点 </summary>
    public GameObject mainLeftAncherObject;

    /// <summary> 物品架右侧锚点 </summary>
    public GameObject mainRightAncherObject;

    /// <summary> 锚点初始位置 </summary>
    private Vector3 mainLeftAncherPosition;

    /// <summary> 锚点初始位置 </summary>
    private Vector3 mainRightAncherPosition;

    /// <summary>
    /// Signed x distance from the right anchor to the left one, split evenly among a stage's
    /// properties.
    /// </summary>
    private float mainTrapLength;

    /// <summary> 物品架左侧物品锚点 </summary>
    public GameObject branchLeftAncherObject;

    /// <summary> 物品架右侧锚点 </summary>
    public GameObject branchRightAncherObject;

    /// <summary> 锚点初始位置 </summary>
    private Vector3 branchLeftAncherPosition;

    /// <summary> 锚点初始位置 </summary>
    private Vector3 branchRightAncherPosition;

    private float branchTrapLength;

    #region Event

    /// <summary>
    /// Listeners added here are removed in OnDisable, so a disabled manager stops reacting to these
    /// events.
    /// </summary>
    void OnEnable() {
        XJEventManager.Instance.AddListener("EnterBranchStage", LoadBranchStageData);
        XJEventManager.Instance.AddListener("PlayAds", PlayAds);
        XJEventManager.Instance.AddListener("ExitGame", ExitGame);
    }

    void OnDisable() {
        XJEventManager.Instance.RemoveListener("EnterBranchStage", LoadBranchStageData);
        XJEventManager.Instance.RemoveListener("PlayAds", PlayAds);
        XJEventManager.Instance.RemoveListener("ExitGame", ExitGame);
    }

    #endregion

    void Awake() {
        // Set in Awake so other scripts can reach the manager from their own Start.
        instance = this;
        AudioManager.Instance.PlayMusic("BGM");
        mainLeftAncherPosition = mainLeftAncherObject.transform.position;
        mainRightAncherPosition = mainRightAncherObject.transform.position;
        // For example, a left anchor at x 4 and a right anchor at x -4 give a length of 8; slots
        // then run from the left anchor toward smaller x.
        mainTrapLength = mainLeftAncherPosition.x - mainRightAncherPosition.x;

        branchLeftAncherPosition = branchLeftAncherObject.transform.position;
        branchRightAncherPosition = branchRightAncherObject.transform.position;
        branchTrapLength = branchLeftAncherPosition.x - branchRightAncherPosition.x;
    }

    /// <summary> Use this for initialization </summary>
    void Start() {
        UIManager.Instance.Init();
        ContextManager.Instance.Push(new GameSceneViewContext());
        LoadStageData(GameData.Instance.dataUnion.currentEnterProcess);
        // Branch stages get no background here; for other stages the background prefab is named by
        // the last digit of the process number, so process 23 loads "Prefab/Background/3".
        if (GameData.Instance.stageDataDictionary[GameData.Instance.dataUnion.currentEnterProcess.ToString()].stageType != StageType.Branch) {
            string process = Convert.ToString(GameData.Instance.dataUnion.currentEnterProcess);
            GameObject bgPrefab = Resources.Load("Prefab/Background/" + process.Substring(process.Length - 1, 1)) as GameObject;
            GameObject stageBackground = GameObject.Instantiate(bgPrefab);
        }
    }

    /// <summary> 加载关卡数据 </summary>
    private void LoadStageData(int processNum) {
        // Characters are looked up from currentEnterProcess rather than processNum; Start passes
        // the same value, so both refer to one stage.
        LoadCharacterInScene();
        StageData stageData = GameData.Instance.stageDataDictionary[processNum + string.Empty];
        //加载关卡内道具
        currentStageProperites = new List<GameObject>();
        currentUsingPropertyIndex = 0;
        // Example: with a trap length of 8 and 4 properties each slot is 2 wide.
        float propertyWidth = mainTrapLength / stageData.properties.Length;
        for (int i = 0; i < stageData.properties.Length; i++) {
            // Each entry of stageData.properties is a key into propertyDataDictionary, and the
            // matching data's name names both the prefab and the spawned object.
            GameObject propertyPrefab = (GameObject)Resources.Load("Prefab/Property/" + GameData.Instance.propertyDataDictionary[stageData.properties[i]].name);
            GameObject propertyGameObject = GameObject.Instantiate(propertyPrefab);
            // 初始化Trigger数据
            propertyGameObject.GetComponent<Trigger>().Init(GameData.Instance.propertyDataDictionary[stageData.properties[i]]);
            // 设置可以触发
            propertyGameObject.GetComponent<BoxCollider2D>().enabled = true;
            propertyGameObject.GetComponent<Property>().enabled = true;
            // Main-stage properties draw at orders 3 and 4; branch properties use 8 and 9 and the
            // branch character 5, so the branch layer covers the main one.
            propertyGameObject.GetComponent<Property>().HideObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
            propertyGameObject.GetComponent<Property>().videoIconObject.GetComponent<SpriteRenderer>().sortingOrder = 4;
            // The used-state sprite is optional and is only re-sorted when assigned.
            if (propertyGameObject.GetComponent<Property>().afterUsed) {
                propertyGameObject.GetComponent<Property>().afterUsed.GetComponent<SpriteRenderer>().sortingOrder = 3;
            }
            // show the property at the screen
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(100 + 200 * i, 100f));
            // Slot centres sit half a slot in from the left anchor: with the left anchor at x 4
            // and width 2, properties land at x 3, 1, -1 and -3.
            propertyGameObject.transform.position = new Vector3(mainLeftAncherPosition.x - i * propertyWidth - propertyWidth / 2, mainLeftAncherPosition.y, 0f);
            propertyGameObject.name = GameData.Instance.propertyDataDictionary[stageData.properties[i]].name;
            currentStageProperites.Add(propertyGameObject);
        }
        // Enlarging the first property marks it as the one that may be used; with no properties
        // the list is empty and this indexing throws.
        currentStageProperites[currentUsingPropertyIndex].GetComponent<Property>().TweenChangeToBig();
    }

    /// <summary> 加载分支关卡的数据 </summary>
    private void LoadBranchStageData(object sender, EventArgs args) {
        // The main stage's turn is saved before the index is reset to 0 for the branch list below.
        currentUsingPropertyIndexTemp = currentUsingPropertyIndex;
        isEnterBranchStage = true;
        // The cast throws if the event was posted with any other argument type.
        EnterBranchStageEventArgs enterStage = (EnterBranchStageEventArgs)args;
        string branchStageId = enterStage.BranchStageId;
        branchStageParentPoint.SetActive(true);

        // load branch  stage chracter and its position
        StageData stageData = GameData.Instance.stageDataDictionary[branchStageId];
        // Only the first listed character is spawned for a branch stage, and it replaces
        // mainCharacter until the branch is left.
        GameObject characterPrefab = Resources.Load("Prefab/Character/" + stageData.characters[0]) as GameObject;
        GameObject characterGameObject = GameObject.Instantiate(characterPrefab);
        characterGameObject.GetComponent<MeshRenderer>().sortingOrder = 5;
        // Parenting under Point is what lets DeleteBrancheStageObject remove everything the branch
        // created.
        characterGameObject.transform.SetParent(branchStageParentPoint.transform.Find("Point"));
        GameCharacter branchCharacter = characterGameObject.GetComponent<GameCharacter>();
        GameData.Instance.dataUnion.mainCharacter = branchCharacter;

        // load branch stage Properties
        float propertyWidth = branchTrapLength / stageData.properties.Length;
        currentBrunchStageProperties = new List<GameObject>();
        currentUsingPropertyIndex = 0;
        for (int i = 0; i < stageData.properties.Length; i++) {           
            GameObject propertyPrefab = (GameObject)Resources.Load("Prefab/Property/" + GameData.Instance.propertyDataDictionary[stageData.properties[i]].name);
            GameObject propertyGameObject = GameObject.Instantiate(propertyPrefab);
            propertyGameObject.transform.SetParent(branchStageParentPoint.transform.Find("Point"));           
            // 初始化Trigger数据
            propertyGameObject.GetComponent<Trigger>().Init(GameData.Instance.propertyDataDictionary[stageData.properties[i]]);
            // 设置可以触发
            propertyGameObject.GetComponent<BoxCollider2D>().enabled = true;
            propertyGameObject.GetComponent<Property>().enabled = true;
            propertyGameObject.GetComponent<Property>().HideObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
            propertyGameObject.GetComponent<Property>().videoIconObject.GetComponent<SpriteRenderer>().sortingOrder = 9;
            if (propertyGameObject.GetComponent<Property>().afterUsed) {
                propertyGameObject.GetComponent<Property>().afterUsed.GetComponent<SpriteRenderer>().sortingOrder = 8;
            }
            // show the property at the screen
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(100 + 200 * i, 100f));
            propertyGameObject.transform.position = new Vector3(branchLeftAncherPosition.x - i * propertyWidth - propertyWidth / 2, branchLeftAncherPosition.y, 0f);
            propertyGameObject.name = GameData.Instance.propertyDataDictionary[stageData.properties[i]].name;
            currentBrunchStageProperties.Add(propertyGameObject);
            // Only the final branch property is flagged as last; main-stage properties never set
            // this flag here.
            if (i == stageData.properties.Length - 1) {
                propertyGameObject.GetComponent<Trigger>().isLastProperty = true;
            }
        }
        currentBrunchStageProperties[currentUsingPropertyIndex].GetComponent<Property>().TweenChangeToBig();
        Debug.Log("进入分支关卡");
    }

    /// <summary>
    /// The reward-ad callback takes no arguments, so the name to unlock is kept here until
    /// AdsFinshed posts it.
    /// </summary>
    private string unlockPropertyName;
    /// <summary> 播放广告 </summary>
    private void PlayAds(object sender, EventArgs args) {
        PropertyName propertyName = (PropertyName)args;
        unlockPropertyName = propertyName.Name;
        Debug.Log("播放广告");
        PluginManager.Instance.ShowRewardAds(AdsFinshed);
    }

    private void AdsFinshed() {
        XJEventManager.Instance.PostNotification("UnlockProperty", this, new PropertyName(unlockPropertyName));
    }

    /// <summary> 加载当前关卡上的角色 </summary>
    private void LoadCharacterInScene() {
        // Load stage character
        string enterProcess = string.Empty +
            GameData.Instance.dataUnion.currentEnterProcess;
        StageData stageData = GameData.Instance.stageDataDictionary[enterProcess];
        // Every listed character is spawned, but only the first is kept as the stage's main
        // character.
        for (int characterCount = stageData.characters.Length, i = 0; i < characterCount; i++) {
            GameObject characterPrefab = Resources.Load("Prefab/Character/" + stageData.characters[i]) as GameObject;
            GameObject characterGameObject = GameObject.Instantiate(characterPrefab);
            if (i == 0) {
                // Set the data
                mainStagecharacter = characterGameObject.GetComponent<GameCharacter>();
                GameData.Instance.dataUnion.mainCharacter = mainStagecharacter;
            }
        }
    }

    /// <summary> 删除分支关卡物体 </summary>
    public void DeleteBrancheStageObject() {
        // Nothing happens outside a branch stage, so repeated calls are harmless.
        if (isEnterBranchStage) {
            GameData.Instance.dataUnion.mainCharacter = mainStagecharacter;
            currentUsingPropertyIndex = currentUsingPropertyIndexTemp;
            List<Transform> parentPoint = new List<Transform>();
            // Children are gathered into a list first and destroyed in a separate loop.
            foreach (Transform child in branchStageParentPoint.transform.Find("Point").transform) {
                parentPoint.Add(child);
                Debug.Log(child.gameObject.name);
            }
            for (int i = 0; i < parentPoint.Count; i++) {
                Destroy(parentPoint[i].gameObject);
            }
            branchStageParentPoint.SetActive(false);
            isEnterBranchStage = false;
            Debug.Log("退出分支关卡");
        }
    }
    /// <summary>
    /// The main stage's character, restored to mainCharacter when a branch stage is left.
    /// </summary>
    private GameCharacter mainStagecharacter;

    private void ExitGame(object sender, EventArgs args) {
        Debug.Log("结束游戏");
        XJEventManager.Instance.PostNotification("EndGame", this, null);
    }

    void Update() {
        // Each touch is handled in order, but all of them share one trigger field and one
        // isClickOnProperty flag, so they act on the same selected property; stationary touches
        // are ignored.
        for (int i = 0; i < Input.touchCount; i++) {
            Touch touch = Input.GetTouch(i);
            switch (touch.phase) {
                case TouchPhase.Began:
                    if (isEnterBranchStage) {
                        TouchDownOnBranchStageProperty(touch.position, touch.fingerId);
                    }
                    else {
                        TouchDownOnMainStageProperty(touch.position, touch.fingerId);
                    }
                    break;
                case TouchPhase.Moved:
                    TouchMove(touch.position);
                    TouchOn(touch.fingerId);
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    TouchUp(touch.fingerId);
                    break;
            }
        }
    }

    public void TouchDownOnMainStageProperty(Vector3 touchPosition, int fingerId) {
        // Find base properties to use
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(touchPosition));
        // Once the index has passed the last property, every one has been used and touches are
        // ignored.
        if (currentUsingPropertyIndex >= currentStageProperites.Count) {
            return;
        }
        for (int i = 0; i < colliders.Length; i++) {
            trigger = colliders[i].GetComponent<Trigger>();
            // A touched collider only counts if its property id matches the property whose turn it
            // is, so touching any other property starts no drag.
            if (trigger != null && trigger.PropertyData.id == currentStageProperites[currentUsingPropertyIndex].GetComponent<Trigger>().PropertyData.id) {
                isClickOnProperty = true;
                trigger.ClickOnProperty();
                if (trigger.isInTriggerArea) {
                    return;
                }
                break;
            }
        }
    }

    // 触碰分支关卡的物品
    public void TouchDownOnBranchStageProperty(Vector3 touchPosition, int fingerId) {
        // Find base properties to use
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(touchPosition));
        if (currentUsingPropertyIndex >= currentBrunchStageProperties.Count) {
            return;
        }
        for (int i = 0; i < colliders.Length; i++) {
            trigger = colliders[i].GetComponent<Trigger>();
            if (trigger != null && trigger.PropertyData.id == currentBrunchStageProperties[currentUsingPropertyIndex].GetComponent<Trigger>().PropertyData.id) {
                isClickOnProperty = true;
                trigger.ClickOnProperty();
                if (trigger.isInTriggerArea) {
                    return;
                }
                break;
            }
        }
    }

    public void TouchMove(Vector3 touchPosition) {
        // Dragging stops once the property has entered its trigger area, and locked properties
        // never move.
        if (isClickOnProperty && !trigger.isInTriggerArea) {
            if (trigger.isLocked) {
                return;
            }
            // The z component sets how far from the camera the screen point is converted; the drag
            // follows the touch in x and y.
            trigger.transform.position = Camera.main.ScreenToWorldPoint(touchPosition + new Vector3(0, 0, Camera.main.farClipPlane));
        }
    }

    public void TouchUp(int fingerId) {
        isClickOnProperty = false;
        if (trigger == null) {
            return;
        }
        // A property released outside its trigger area gets Reset; one released inside is left
        // where it is.
        if (!trigger.isInTriggerArea) {
            trigger.Reset();
        }
    }

    public void TouchOn(int fingerId) {
        if (trigger == null) {
            return;
        }
    }

    public void SetCurrentPropertyIndex() {
        // Example with 3 properties: index 2 becomes 3, nothing is enlarged, and the touch-down
        // guards then ignore all further touches.
        currentUsingPropertyIndex++;
        if (isEnterBranchStage) {
            if (currentUsingPropertyIndex >= currentBrunchStageProperties.Count) {
                return;
            }
            currentBrunchStageProperties[currentUsingPropertyIndex].GetComponent<Property>().TweenChangeToBig();
        }
        else {
            if (currentUsingPropertyIndex >= currentStageProperites.Count) {
                return;
            }
            currentStageProperites[currentUsingPropertyIndex].GetComponent<Property>().TweenChangeToBig();
        }
    }
}
