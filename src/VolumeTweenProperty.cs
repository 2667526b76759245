/*
 * Animates an AudioSource's volume as a tween property. The source is captured in validateTarget,
 * or taken from the owning tween in prepareForUse. prepareForUse fixes the start value and the
 * total change from the current volume, and tick writes the eased value to the source each time it
 * runs.
 */
using UnityEngine;

/// <summary>
/// tween to change the volume of an audio source
/// </summary>
public class VolumeTweenProperty : AbstractTweenProperty
{
    protected float _originalEndValue;     
    protected float _startValue;
    protected float _endValue;
    protected float _diffValue;
    protected AudioSource audio;
    protected Color tmpCol;

    public VolumeTweenProperty( float endValue, bool isRelative = false) : base(isRelative)
    {
        _originalEndValue = endValue;
	}	
        
    public override bool validateTarget(object target)
    {
        audio = target as AudioSource;
        return audio != null;
    }
    
	
	public override void prepareForUse()
	{
        if (audio == null)
        {
            audio = _ownerTween.target as AudioSource;
        }
		
		_endValue = _originalEndValue;	
		// A from-tween runs from the given value back to the volume the source had when prepared.
		if (_ownerTween.isFrom)
		{
			//swap start and end values
			_startValue = _endValue;
            _endValue   = audio.volume;
		}
		else 
		{			 
			_startValue = audio.volume;		
		}	
		
		// Relative tweens treat the end value as the change itself: volume 0.5 with endValue 0.2
		// ends at 0.7.
		if (_isRelative && !_ownerTween.isFrom)
			_diffValue = _endValue;
		else
			_diffValue = _endValue - _startValue;

	}

    public override void tick(float totalElapsedTime)
    {
        // The easing function maps elapsed time to start plus a fraction of the change over the
        // tween's duration.
        var currentValue = _easeFunction(totalElapsedTime, _startValue, _diffValue, _ownerTween.duration);
        audio.volume = currentValue;
    }
	
}
