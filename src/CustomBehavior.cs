using UnityEngine;

/// <summary>
/// Differnt module custom behavior's base class.
/// </summary>
public class CustomBehavior : MonoBehaviour
{
    /// <summary>
    /// Implement to init when the window is active
    /// </summary>
    /// <param name="param">Initailize param</param>
    public virtual void Init(object param) { }
    /// <summary>
    /// Implement to refresh when the window is active
    /// </summary>
    /// <param name="param">Update param</param>
    public virtual void Refresh(object param) { }
    /// <summary>
    /// Implement to request the data
    /// </summary>
    /// <param name="menu">Request menu</param>
    public virtual void Requestor(FullShieldWindowMsg menu) { }
	
}
