using UnityEngine;
using System;
using System.Globalization;

public class ObjectTimeDeactivator : MonoBehaviour
{
    public float timeToLife;
    public string deactivateTimeKey;

    private double deactivateTime;
    private DateTime beginDate = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    protected void Awake()
    {
        if(deactivateTimeKey == null || deactivateTimeKey.Length == 0)
        {
            Debug.LogError("GameObject: " + gameObject.name + ", ObjectTimeDeactivator.key is empty");
        }

        // With no saved key the deadline is 0, so the object hides on its first Update until
        // StartTimer runs. Seconds since 2016 are kept as double text: a float is 32 s coarse there.
        deactivateTime = double.Parse(PlayerPrefs.GetString(deactivateTimeKey, "0"), CultureInfo.InvariantCulture);
    }

    public void StartTimer()
    {
        deactivateTime = GetTime() + timeToLife;
        PlayerPrefs.SetString(deactivateTimeKey, deactivateTime.ToString("R", CultureInfo.InvariantCulture));

        // Applies visibility immediately, since an inactive object receives no Update calls.
        Update();
    }

    private void Update()
    {
        // Once hidden, Update stops running, so only StartTimer can show it again.
        gameObject.SetActive(GetTime() < deactivateTime);
    }

    private double GetTime()
    {
        return (DateTime.UtcNow - beginDate).TotalSeconds;
    }
}
