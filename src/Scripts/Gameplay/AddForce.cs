/*
 * Gives the attached Rigidbody2D a random 2D push at the lifecycle callback chosen by method. The
 * push either overwrites the velocity or is added as a force. Awake, Start and OnEnable each call
 * TryApplyForce with their own value, and only the one that matches proceeds.
 */
using System;
using UnityEngine;

public class AddForce : MonoBehaviour
{
    [SerializeField] private Type type = Type.Velocity;

    private Rigidbody2D rigidbody;
    private Rigidbody2D SafeRigidbody
    {
        get
        {
            if (rigidbody == null)
            {
                rigidbody = GetComponent<Rigidbody2D>();
            }

            return rigidbody;
        }
    }

    [Space(4)]
    [SerializeField] bool basic = true;

    [Space(4)]
    [SerializeField] float basicForceRange = 2F;
    
    [Space(4)]
    [SerializeField] Vector2 xRange = new(-2F, 2F);
    [SerializeField] Vector2 yRange = new(-2F, 2F);

    [Space(10)]
    [SerializeField] Method method = Method.OnEnable;


    private void Awake()
    {
        TryApplyForce(Method.Awake);
    }
    private void Start()
    {
        TryApplyForce(Method.Start);
    }
    /// <summary>
    /// Unlike Awake and Start, OnEnable runs again whenever the object is re-enabled, so choosing
    /// it repeats the push each time.
    /// </summary>
    private void OnEnable()
    {
        TryApplyForce(Method.OnEnable);
    }

    private void TryApplyForce(Method from)
    {
        if (from.Equals(method))
        {
            ApplyForce();
        }
    }

    private void ApplyForce()
    {
        switch (type)
        {
            case Type.Velocity:
                SafeRigidbody.velocity = GetRandomForce();
                break;
            case Type.AddForce: 
                SafeRigidbody.AddForce(GetRandomForce());
                break;
        }
    }

    private Vector2 GetRandomForce()
    {
        if (basic)
        {
            // Basic mode uses one symmetric range for both axes: with basicForceRange 2, each
            // component falls between -2 and 2.
            return new Vector2(CRandom.Range(-basicForceRange, basicForceRange), CRandom.Range(-basicForceRange, basicForceRange));
        }
        else
        {
            // Otherwise each range vector holds its minimum in x and its maximum in y.
            return new Vector2(CRandom.Range(xRange.x, xRange.y), CRandom.Range(yRange.x, yRange.y));
        }
    }

    enum Method { Awake = 1, Start = 2, OnEnable = 3 }
    enum Type { Velocity = 1, AddForce = 2 }
}
