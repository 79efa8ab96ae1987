/*
 * Passes press and drag events to the transaction's slider update and sets a drag flag while the
 * slider is held.
 */
using UnityEngine;

public class TransactionSlider : MonoBehaviour {

    public Transaction mTransaction;

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mTransaction.mDragAddPanelSlider = true;
            mTransaction.AddPanelSlider();
        }
        else
        {
            // The last update runs before the flag is cleared.
            mTransaction.AddPanelSlider();
            mTransaction.mDragAddPanelSlider = false;
        }

    }

    void OnDrag()
    {
        mTransaction.AddPanelSlider();
    }
}
