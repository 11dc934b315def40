/*
 * Plain data record for one guide step: its module, a shown flag, show and close callbacks,
 * follow-up conditions, a delay and gbAlpha.
 */
using System;
using System.Collections.Generic;

namespace Assets.scripts.guide
{
    public class GuideCondition
    {
        public IGuideModule module;
        public bool isShowed;
        public Action onShow;
        public Action onClose;
        public List<GuideNextCondition> conditions = new List<GuideNextCondition>(4);
        public float delay = 0.0001f;
        public float gbAlpha = -1f;
    }
}
