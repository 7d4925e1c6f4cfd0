/*
 * Drives a customer's wait bar: StartTimer scales the child BlackBar/CustomerTimer on X to 1 over
 * maxWaitTime seconds, then notifies the parent Customer, which leaves unless it has already been
 * served.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomerTimeBar : MonoBehaviour
{
    public float maxWaitTime = 60f;
    private GameObject customerTimer;

    private void Start()
    {
        if (customerTimer == null)
        {
            // Customer calls StartTimer only after its arrival tweens finish, so this lookup has
            // run by then.
            customerTimer = transform.Find("BlackBar/CustomerTimer").gameObject;
        }
    }

    public void StartTimer()
    {
        if (customerTimer != null)
        {
            LeanTween.scaleX(customerTimer, 1f, maxWaitTime).setOnComplete(() =>
            {
                OnTimerComplete();
            });
        }
    }

    private void OnTimerComplete()
    {
        Customer parentCustomer = GetComponentInParent<Customer>();
        if (parentCustomer != null)
        {
            parentCustomer.OnTimerComplete();
        }
    }
}
