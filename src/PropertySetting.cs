/*
 * Extension methods that change one axis of a Transform position, rotation or scale, of a
 * Rigidbody velocity, or the alpha of a Text, Image or Material color. Every method reads the
 * current value, builds a new vector or color with one component replaced or offset, and writes it
 * back in a single assignment. Local and world variants are separate, because changing one axis in
 * one space can change several axes in the other. None of the methods keep state, so calls can be
 * made in any order.
 */
using UnityEngine;
using UnityEngine.UI;

public static class PropertySetting
{
	#region Transform
    #region Position
	/// <summary>
	/// Offsets instead of setting: localPosition (1, 2, 3) with y = 0.5 becomes (1, 2.5, 3).
	/// </summary>
	public static void AddLocalPositionY(this Transform transform,float y )
	{
		Vector3 _pos = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
        transform.localPosition = _pos;
	}
    /// <summary>
    /// Transform.localPosition returns a copy of the struct, so one axis cannot be assigned in
    /// place; the whole vector has to be rebuilt and assigned.
    /// </summary>
    public static void SetLocalPositionX(this Transform transform, float x)
    {
        Vector3 _pos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = _pos;
    }
    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 _pos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = _pos;
    }
    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 _pos = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = _pos;
    }

    /// <summary>
    /// World-space versions: under a rotated or scaled parent, changing one world axis can change
    /// more than one local axis.
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        Vector3 _pos = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = _pos;
    }
    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 _pos = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = _pos;
    }
    public static void SetPositionZ(this Transform transform, float z)
    {
        Vector3 _pos = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = _pos;
    }
    #endregion
    #region Rotation
    /// <summary>
    /// Unity derives localEulerAngles from the stored rotation, so the two kept components can read
    /// back as different but equivalent values, for example 350 instead of -10, and the new
    /// rotation is built from those values.
    /// </summary>
    public static void SetLocalEulerAnglesX(this Transform transform, float x)
    {
        Vector3 _vec = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.localEulerAngles = _vec;
    }
    public static void SetLocalEulerAnglesY(this Transform transform, float y)
    {
        Vector3 _vec = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        transform.localEulerAngles = _vec;
    }
    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 _vec = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
        transform.localEulerAngles = _vec;
    }
    /// <summary>
    /// Same as the local versions but in world space, so parent rotation affects the resulting
    /// local angles.
    /// </summary>
    public static void SetEulerAnglesX(this Transform transform, float x)
    {
        Vector3 _vec = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
        transform.eulerAngles = _vec;
    }
    public static void SetEulerAnglesY(this Transform transform, float y)
    {
        Vector3 _vec = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
        transform.eulerAngles = _vec;
    }
    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 _vec = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
        transform.eulerAngles = _vec;
    }
    #endregion
    #region Scale
    /// <summary>
    /// Local scale only; there is no world-scale setter because Transform.lossyScale is read-only.
    /// </summary>
    public static void SetLocalScaleX(this Transform transform,float x)
    {
        Vector3 _vec = new Vector3(x, transform.localScale.y, transform.localScale.z);
        transform.localScale=_vec;
    }
    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 _vec = new Vector3(transform.localScale.x, y, transform.localScale.z);
        transform.localScale = _vec;
    }
    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        Vector3 _vec = new Vector3(transform.localScale.x, transform.localScale.y, z);
        transform.localScale = _vec;
    }
    #endregion
    #endregion

    #region Rigidbody
    #region Set
    /// <summary>
    /// Overwrites the body's velocity on one axis and replaces the value physics calculated; the
    /// other two axes keep their current values.
    /// </summary>
    public static void SetVelocityX(this Rigidbody rigidbody, float x)
    {
        Vector3 _vec = new Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = _vec;
    }
    public static void SetVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 _vec = new Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
        rigidbody.velocity = _vec;
    }
    public static void SetVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 _vec = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
        rigidbody.velocity = _vec;
    }
    #endregion
    #region Add
    /// <summary>
    /// Adds to the current velocity on one axis, ignoring mass: velocity (2, -3, 0) with
    /// AddVelocityY(5) becomes (2, 2, 0).
    /// </summary>
    public static void AddVelocityX(this Rigidbody rigidbody, float x)
    {
        Vector3 _vec = new Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = _vec;
    }
    public static void AddVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 _vec = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
        rigidbody.velocity = _vec;
    }
    public static void AddVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 _vec = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
        rigidbody.velocity = _vec;
    }
    #endregion
    #endregion

    #region UGUI
    /// <summary>
    /// 设置透明度
    /// </summary>
    /// <param name="a">A通道值</param>
    public static void SetTextA(this Text text, float a)
    {
        // Keeps RGB and replaces only alpha, where 0 is fully transparent and 1 is opaque.
        Color _c = new Color(text.color.r, text.color.g, text.color.b, a);
        text.color = _c;
    }
    /// <summary>
    /// 设置背景透明度
    /// </summary>
    /// <param name="a">A通道值</param>
    public static void SetImageA(this Image image, float a)
    {
        // SceneManager fades its ForbidClick overlay with this, and CantClick reads the same alpha
        // to tell whether a fade is running.
        Color _c = new Color(image.color.r, image.color.g, image.color.b, a);
        image.color = _c;
    }

    #endregion

    #region 材质球
    public static void SetColorA(this Material matrial,float a)
    {
        // Changes the Material object itself, so every renderer that shares this material shows
        // the new alpha.
        Color _c = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
        matrial.color = _c;
    }

    #endregion
}
