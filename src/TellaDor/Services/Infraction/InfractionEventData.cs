using System;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Events that defines an infringement in the exercise.
    /// </summary>
    [Serializable]
    public class InfractionEventData
    {
        /// <summary>
        /// Infraction indentifier.
        /// </summary>
        private InfractionId id;

        /// <summary>
        /// The category.
        /// </summary>
        private Category category;

        /// <summary>
        /// The ocurrence count of the infraction.
        /// </summary>
        private int count;

        /// <summary>
        /// The locution key.
        /// </summary>
        private string locutionkey;

        /// <summary>
        /// The time in exercise.
        /// </summary>
        private float time;

        /// <summary>
        /// The infraction points.
        /// </summary>
        private int points;

        /// <summary>
        /// InfractionEventData constructor.
        /// </summary>
        public InfractionEventData(){}

        /// <summary>
        /// InfractionEventData constructor.
        /// </summary>
        public InfractionEventData(InfractionId id, Category category, int count, string locutionKey, float time, int points)
        {
            // Field order here matches the order ToString prints them in; keep both in step when
            // adding a field.
            this.id=id;
            this.category=category;
            this.count=count;
            this.locutionkey=locutionKey;
            this.time=time;
            this.points = points;
        }

        /// <summary>
        /// Prints every field, including points, in one line for logs.
        /// </summary>
        public override string ToString()
        {
            return string.Format("InfractionId: {0}, Category: {1}, Count: {2}, LocutionKey: {3}, Time: {4}, InfractionPoints: {5}",
                                 id,
                                 category,
                                 count,
                                 locutionkey,
                                 time,
                                 points);
        }

        /// <summary>
        /// Returns the Infraction Id.
        /// </summary>
        /// <returns>The Id.</returns>
        public InfractionId Id { get { return id; } }

        /// <summary>
        /// Returns the Category.
        /// </summary>
        /// <returns>The Category.</returns>
        public Category Category { get { return category; } }

        /// <summary>
        /// Returns the count.
        /// </summary>
        /// <returns>The count.</returns>
        public int Count { get { return count; } }

        /// <summary>
        /// Returns the Locutionkey.
        /// </summary>
        /// <returns>The Locutionkey.</returns>
        public string LocutionKey { get { return locutionkey; } }

        /// <summary>
        /// Returns the Time.
        /// </summary>
        /// <returns>The Time.</returns>
        public float Time { get { return time; } }

        /// <summary>
        /// Returns the Infraction points.
        /// </summary>
        /// <returns>The Infraction points.</returns>
        public int Points { 
            // Points is the only mutable member after construction, so the score of a recorded
            // fault can be adjusted without rebuilding the event.
            get { 
                return points; 
            } 
            set
            {
                points = value;
            } }
    }
}
