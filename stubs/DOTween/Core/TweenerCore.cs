// Stand-in for DOTween (DG.Tweening.Core): a tweener of a value of type T read and written through getter and setter.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T> : Tweener
    {
        internal Func<T, T, T> FixEndValue;

        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly TweenPlugin<T> _plugin;
        private T _startValue;
        private T _endValue;
        private T _fromValue;
        private bool _hasFrom;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, TweenPlugin<T> plugin)
            : base(duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _plugin = plugin;
            TweenManager.Add(this);
        }

        public TweenerCore<T> From(T fromValue, bool setImmediately = true, bool isRelative = false)
        {
            _hasFrom = true;
            _fromValue = isRelative ? _plugin.Add(_getter(), fromValue) : fromValue;
            if (setImmediately)
            {
                _setter(_fromValue);
            }

            return this;
        }

        protected override void Startup()
        {
            _startValue = _hasFrom ? _fromValue : _getter();
            if (IsRelative)
            {
                _endValue = _plugin.Add(_startValue, _endValue);
            }
            else if (FixEndValue != null)
            {
                _endValue = FixEndValue(_startValue, _endValue);
            }

            if (IsSpeedBased)
            {
                Duration = Duration > 0 ? _plugin.Distance(_startValue, _endValue) / Duration : 0;
            }
        }

        protected override void Apply(float easedTime)
        {
            _setter(_plugin.Lerp(_startValue, _endValue, easedTime));
        }
    }
}
