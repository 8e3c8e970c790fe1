/*
 * Shows instrument panels in the game scene in response to events. "PropertyEnter" carries a
 * PropertyName whose Name selects one of five panel prefabs, each kept in its own field.
 * "PropertyExit" slides out the panel of the last entered instrument, because it reads the stored
 * pro rather than its own args. "ShowBpiMonitor" steps the blood pressure panel through its
 * readings. Listeners are added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using ZendaRa;
using DG.Tweening;

public class YiBiaoCtrl : MonoBehaviour
{
    PropertyName pro;
    GameObject sco, bpi, xindian, tbu, the;

    /// <summary>
    /// Counts ShowBpiMonitor events across every Bpi panel. Nothing in this class resets it.
    /// </summary>
    int bpiCount;
    void OnEnable()
    {
        XJEventManager.Instance.AddListener("PropertyEnter", OnPropertyEnter);
        XJEventManager.Instance.AddListener("PropertyExit", OnPropertyExit);
        XJEventManager.Instance.AddListener("ShowBpiMonitor", OnShowBpi);
    }

    void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("PropertyEnter", OnPropertyEnter);
        XJEventManager.Instance.RemoveListener("PropertyExit", OnPropertyExit);
        XJEventManager.Instance.RemoveListener("ShowBpiMonitor", OnShowBpi);
    }
    void OnPropertyEnter(object sender, EventArgs args)
    {
        // A name that matches no case does nothing, but pro is still replaced by it.
        pro = args as PropertyName;
        switch (pro.Name)
        {
            // Each instrument instantiates a new panel on every enter, destroying the one from its
            // last enter, and slides it into view over one second.
            case "Scope":
                GameObject s = Resources.Load("View/GameScene/ScopeView") as GameObject;
                Destroy(sco);
                sco = Instantiate(s);
                sco.transform.DOLocalMove(new Vector3(4, 2.5f), 1);
                break;
            case "Bpi":
                GameObject bp = Resources.Load("View/GameScene/BpiView") as GameObject;
                Destroy(bpi);
                bpi = Instantiate(bp);
                bpi.transform.DOLocalMove(new Vector3(5.7f, 1.5f), 1);
                break;
            case "Electrocardiogram":
                GameObject h = Resources.Load("View/GameScene/ElectrocardiogramView") as GameObject;
                Destroy(xindian);
                xindian = Instantiate(h);
                xindian.transform.DOLocalMove(new Vector3(0f, 2.8f), 1);
                break;
            case "Bbultrasonic":
                GameObject tb = Resources.Load("View/GameScene/TbultrasonicView") as GameObject;
                Destroy(tbu);
                tbu = Instantiate(tb);
                tbu.transform.DOLocalMove(new Vector3(0f, 1), 1);
                // Only the ultrasound panel also leaves on its own. Two seconds after it enters, a
                // coroutine moves it up to x 5.7, y 15.
                StartCoroutine("UltrasonicExit");
                break;
            case "Thermometer":
                GameObject th = Resources.Load("View/GameScene/ThermometerView") as GameObject;
                Destroy(the);
                the = Instantiate(th);
                // With ints, Random.Range excludes the maximum, so the text reads 96F to 109F.
                the.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = UnityEngine.Random.Range(96, 110) + "F";
                the.transform.DOLocalMove(new Vector3(5.5f, 1), 1);
                break;
        }
    }

    void OnPropertyExit(object sender, EventArgs args)
    {
        // Exit moves the panel off screen to y or x 15; the instrument's next enter destroys it.
        switch (pro.Name)
        {
            case "Scope":
                sco.transform.DOLocalMove(new Vector3(4, 15), 1);
                break;
            case "Bpi":
                bpi.transform.DOLocalMove(new Vector3(5.7f, 15), 1);
                break;
            case "Electrocardiogram":
                xindian.transform.DOLocalMove(new Vector3(15f, 2.8f), 1);
                break;
            case "Bbultrasonic":
                tbu.transform.DOLocalMove(new Vector3(15f, 1), 1);
                break;
            case "Thermometer":
                the.transform.DOLocalMove(new Vector3(5.5f, 15), 1);
                break;
        }
    }

    void OnShowBpi(object sender, EventArgs args)
    {
        // The integer ranges exclude their upper bounds, so systolic is 90–139 and diastolic is
        // 60–89. The average truncates: 125 and 80 give 102.
        int systolic = UnityEngine.Random.Range(90,140);
        int diastolic = UnityEngine.Random.Range(60, 90);
        int average = (systolic + diastolic) / 2;
        bpiCount++;
        // The first three events reveal children 1, 2 and 3 in turn under the panel's second
        // child. From the fourth event on, each event writes new readings into children 5 to 7 and
        // hides children 0 to 3.
        if (bpiCount <= 3)
        {
            bpi.transform.GetChild(1).GetChild(bpiCount).gameObject.SetActive(true);
        }
        else
        {
            bpi.transform.GetChild(1).GetChild(5).GetComponent<Text>().text = systolic + "";
            bpi.transform.GetChild(1).GetChild(6).GetComponent<Text>().text = diastolic + "";
            bpi.transform.GetChild(1).GetChild(7).GetComponent<Text>().text = average + "";
            bpi.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            bpi.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            bpi.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            bpi.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
        }
    }

    IEnumerator UltrasonicExit()
    {
        yield return new WaitForSeconds(2f);
        tbu.transform.DOLocalMove(new Vector3(5.7f, 15), 1);
    }
}
