/*
 * Animates one pooled shell casing. SetRunningDir places it and randomizes its speed, tilt and
 * spin axis. Each Update then drifts it sideways, lets it fall faster and spins it, and once the
 * regulator's period of 3 ends, it hands itself back to the factory that launched it.
 */
using System;
using UnityEngine;

public class BulletShellCtrl : MonoBehaviour
{
    public BulletShellType bulletShellType;

    BulletShellFactory bulletFactory;

    float HorSpeed;
    float VerSpeed;
    FlexibleTimeRegulator timeRegulator = new FlexibleTimeRegulator();

    float HorMaxSpeed = 3.0f;
    float HorMinSpeed = 1.0f;
    Vector3 HorDir = Vector3.zero;
    float horDcc = 0.5f;
    Vector3 VerDir = new Vector3(0, -1, 0);

    Quaternion rotation = Quaternion.identity;
    float rotateSpeed = 1000;
    Vector3 rotateEuler = Vector3.zero;

    void Update()
    {
        Vector3 newPos = transform.position;
        newPos = newPos + HorDir * HorSpeed * Time.deltaTime;
        newPos = newPos + VerDir * VerSpeed * Time.deltaTime;
        transform.position = newPos;
        HorSpeed = Mathf.Max(0, HorSpeed - horDcc * Time.deltaTime);
        // Vertical speed grows by 9.8 per second along straight down, like gravity. Horizontal
        // speed drops by 0.5 per second and stops at 0.
        VerSpeed = Mathf.Max(0, VerSpeed + 9.8f * Time.deltaTime);

        transform.rotation = transform.rotation * Quaternion.Euler(rotateEuler * rotateSpeed * Time.deltaTime);

        if (timeRegulator.IsTimeEnd())
        {
            bulletFactory.Recycle(this);
        }
    }

    public void SetRunningDir(BulletShellFactory _bulletFactory, Vector3 starPos, Vector3 Dir)
    {
        bulletFactory = _bulletFactory;

        timeRegulator.ResetPeriodTime(3);
        transform.position = starPos;
        HorSpeed = UnityEngine.Random.Range(HorMinSpeed, HorMaxSpeed);
        // Setting y to between 0.2 and 0.4 before normalizing tilts the drift upward. For example,
        // Dir (1,0,0) with y 0.3 becomes about (0.96, 0.29, 0).
        Dir.y = UnityEngine.Random.Range(0.2f, 0.4f);
        HorDir = Dir.normalized;
        VerSpeed = 0;
        VerDir = new Vector3(0, -1, 0);

        rotateEuler = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
    }
}
