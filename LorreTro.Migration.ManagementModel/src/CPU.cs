/*
 * Describes a guest's processor allocation: a logical processor count plus reservation, limit and
 * weight settings. Shares are derived against a host processor total that is fixed at
 * construction. Every derived value returns 0 when that host total is 0.
 */
namespace LorreTro.Migration.ManagementModel
{
    public sealed class CPU
    {
        /// <summary>
        /// Only the constructors set this field. It is the divisor of ReservationOfTotal,
        /// LimitOfTotal and ScaleFactor.
        /// </summary>
        private readonly long totalLogicalProcessorsOnHost;

        private CPU()
        {
        }

        public CPU(long logicalProcessors, long totalLogicalProcessorsOnHost) :
            this()
        {
            this.LogicalProcessors = logicalProcessors;
            this.totalLogicalProcessorsOnHost = totalLogicalProcessorsOnHost;
            
        }

        /// <summary>
        /// Copies only LogicalProcessors and the host total. Reservation, Limit, Weight and both
        /// flags start at their defaults in the copy.
        /// </summary>
        public CPU(CPU cpu) :
            this(cpu.LogicalProcessors, cpu.totalLogicalProcessorsOnHost)
        {
        }

        public long LogicalProcessors
        {
            get;
            set;
        }

        public long Reservation
        {
            get;
            set;
        }

        public long ReservationOfTotal
        {
            get
            {
                if (this.totalLogicalProcessorsOnHost != 0)
                {
                    // Integer arithmetic, multiplication first. Example: Reservation 50, 2 logical
                    // processors and 8 on the host give 100 / 8 = 12, with the fraction dropped.
                    return (this.Reservation * this.LogicalProcessors) / this.totalLogicalProcessorsOnHost;
                }

                return 0;
            }
        }

        public long Limit
        {
            get;
            set;
        }

        public long LimitOfTotal
        {
            get
            {
                if (this.totalLogicalProcessorsOnHost != 0)
                {
                    return (this.Limit * this.LogicalProcessors) / this.totalLogicalProcessorsOnHost;
                }

                return 0;
            }
        }

        public int Weight
        {
            get;
            set;
        }

        public bool LimitProcessorFeatures
        {
            get;
            set;
        }

        public bool LimitCPUID
        {
            get;
            set;
        }

        public float ScaleFactor
        {
            get
            {
                if (this.totalLogicalProcessorsOnHost != 0)
                {
                    // Float ratio of guest to host processors; for example, 2 of 8 gives 0.25.
                    return (((float)this.LogicalProcessors) / ((float)this.totalLogicalProcessorsOnHost));
                }
                return 0;
            }
        }
    }
}
