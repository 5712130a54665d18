/*
 * The other part of OutputCell: the state a builder writes into the cell, and the event that
 * tells the builders reading the cell that its state was set.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    public partial class OutputCell<Out>
    {
        public OutputCell(OutputState<Out> initial)
        {
            output = initial;
            onChange = new FSharpEvent<Unit>();
        }

        public OutputState<Out> State
        {
            get
            {
                return output;
            }
            set
            {
                output = value;
                this.Notify(nameof(State));
                this.Notify(nameof(IsActive));
                this.Notify(nameof(IsInvalid));
                onChange.Trigger(null);
            }
        }

        public IEvent<FSharpHandler<Unit>, Unit> OnChange => onChange.Publish;
    }
}
