/*
 * Extension methods that start an iTween scale animation on target on behalf of an IUITweenSupport
 * object. Overloads without a name use the object's runtime full type name, and float overloads
 * become uniform vectors. Every route ends in the Vector3 overload with a name.
 */
using UnityEngine;

public static class UIScalingSupport
{
    public static void TweenScale(this IUITweenSupport obj, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        var name = obj.GetType().FullName;
        TweenScale(obj, name, from, to, time, delay, onComplete, target, easeType);
    }

    public static void TweenScale(this IUITweenSupport obj, float from, float to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        var name = obj.GetType().FullName;
        TweenScale(obj, name, from, to, time, delay, onComplete, target, easeType);
    }

    public static void TweenScale(this IUITweenSupport obj, string name, Vector3 from, Vector3 to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        // The scale is snapped to from first, so the tween always starts at that value.
        target.transform.localScale = from;
        var dic = UITweenSupport.TweenScaleParams(obj, name, to, time, delay, onComplete, target);
        // Written after the dictionary is built, so this ease type replaces any easetype the built
        // parameters hold.
        dic["easetype"] = easeType;
        UITweenSupport.TweenScaleTo(obj, dic);
    }

    public static void TweenScale(this IUITweenSupport obj, string name, float from, float to, float time, float delay, string onComplete, GameObject target, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        // A float such as 0.5 becomes the uniform scale (0.5, 0.5, 0.5).
        TweenScale(obj, name, Vector3.one * from, Vector3.one * to, time, delay, onComplete, target, easeType);
    }
}
