// Stand-in for DPSF (Dynamic Particle System Framework): the particle-system events. Timed events fire when the
// system's own elapsed time passes their time; when the system's lifetime (if any) runs out, the Repeat option starts
// that time over so that the timed events fire again.
using System.Collections.Generic;
using System.Linq;

namespace DPSF
{
    public class CParticleSystemEvents
    {
        public enum EParticleSystemEndOfLifeOptions
        {
            Repeat = 0
        }
    }

    public class LifetimeData
    {
        // Seconds the particle system lives; 0 means forever.
        public float Lifetime { get; set; }
        public CParticleSystemEvents.EParticleSystemEndOfLifeOptions EndOfLifeOption { get; set; }
    }

    public class ParticleSystemEvents<TParticle, TVertex> where TParticle : DefaultTexturedQuadParticle, new() where TVertex : struct
    {
        private class TimedEvent
        {
            public float mfTime;
            public int miExecutionOrder;
            public int miGroup;
            public DPSF<TParticle, TVertex>.UpdateParticleSystemDelegate mcFunction;
        }

        private readonly List<TimedEvent> mcTimedEvents = new List<TimedEvent>();
        private float mfElapsedTime = 0f;

        public LifetimeData LifetimeData = new LifetimeData();

        public void AddTimedEvent(float fTimeToCall, DPSF<TParticle, TVertex>.UpdateParticleSystemDelegate cFunctionToCall, int iExecutionOrder, int iGroup)
        {
            mcTimedEvents.Add(new TimedEvent { mfTime = fTimeToCall, mcFunction = cFunctionToCall, miExecutionOrder = iExecutionOrder, miGroup = iGroup });
        }

        public void RemoveAllEventsInGroup(int iGroup)
        {
            mcTimedEvents.RemoveAll(e => e.miGroup == iGroup);
        }

        internal void Update(float fElapsedTimeInSeconds)
        {
            float fStart = mfElapsedTime;
            float fEnd = mfElapsedTime + fElapsedTimeInSeconds;
            float fLifetime = LifetimeData.Lifetime;

            // The Repeat end-of-life option is the only one: the system's time wraps at the end of each lifetime.
            while (fLifetime > 0f && fEnd >= fLifetime)
            {
                FireTimedEvents(fStart, fLifetime, fElapsedTimeInSeconds);
                fStart = 0f;
                fEnd -= fLifetime;
            }
            FireTimedEvents(fStart, fEnd, fElapsedTimeInSeconds);
            mfElapsedTime = fEnd;
        }

        // Fires, in time and execution order, the events whose time lies in [fFrom, fTo).
        private void FireTimedEvents(float fFrom, float fTo, float fElapsedTimeInSeconds)
        {
            List<TimedEvent> cDue = mcTimedEvents.Where(e => e.mfTime >= fFrom && e.mfTime < fTo)
                .OrderBy(e => e.mfTime).ThenBy(e => e.miExecutionOrder).ToList();
            foreach (TimedEvent cEvent in cDue)
                cEvent.mcFunction(fElapsedTimeInSeconds);
        }
    }
}
