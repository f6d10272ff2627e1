using UnityEngine;
using System;

public class ObjectTimeDeactivator : MonoBehaviour
{
    public float timeToLife;
    public string deactivateTimeKey;

    private float deactivateTime;
    private DateTime beginDate = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    protected void Awake()
    {
        if(deactivateTimeKey == null || deactivateTimeKey.Length == 0)
        {
            Debug.LogError("GameObject: " + gameObject.name + ", ObjectTimeDeactivator.key is empty");
        }

        // With no saved key the deadline is 0, so the object hides on its first Update until
        // StartTimer runs.
        deactivateTime = PlayerPrefs.GetFloat(deactivateTimeKey, 0f);
    }

    public void StartTimer()
    {
        deactivateTime = GetTime() + timeToLife;
        PlayerPrefs.SetFloat(deactivateTimeKey, deactivateTime);

        // Applies visibility immediately, since an inactive object receives no Update calls.
        Update();
    }

    private void Update()
    {
        // Once hidden, Update stops running, so only StartTimer can show it again.
        gameObject.SetActive(GetTime() < deactivateTime);
    }

    private float GetTime()
    {
        return (float)(DateTime.UtcNow - beginDate).TotalSeconds;
    }
}
