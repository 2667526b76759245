using UnityEngine;

public static class TweenConfigExtensions
{
    /// <summary>
    /// tweens the volume property bound to audio
    /// </summary>
    /// <param name="endValue">End value.</param>
    /// <param name="isRelative">If set to <c>true</c> is relative.</param>
    public static GoTweenConfig volume( this GoTweenConfig self, float endValue, bool isRelative = false)
    {
        self.addTweenProperty( new VolumeTweenProperty( endValue, isRelative ) );
        return self;
    }   
    
}
