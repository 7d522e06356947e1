/*
 * A screen whose two buttons ask the shared UIScreenManager to show the panels named TestPanel1
 * and TestPanel2, and whose back button goes through OnBack.
 */
using UnityEngine;
public class TestScreenThree : ActiveScreen
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void TestButton1()
    {
        UIScreenManager.Instance.Show("TestPanel1");
    }
    public void TestButton2()
    {
        UIScreenManager.Instance.Show("TestPanel2");
    }
    public void BackButton()
    {
        // This defers to the base screen's back behaviour, since the override only calls base.
        OnBack();
    }
    public override void Show()
    {
        base.Show();
    }
    public override void OnBack()
    {
        base.OnBack();
    }
}
