/*
 * Holds one output test entry. Id, Name, Command and RequiredSubConfirmations are fixed by the
 * constructor, while TestTime (default 1000) and IsTested can change afterwards.
 */
namespace telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest
{
    public class DigitalOutputTest
    {
        public DigitalOutputTest(int id, string name, int requiredSubConfirmations, int command)
        {
            Id = id;
            Name = name;
            RequiredSubConfirmations = requiredSubConfirmations;
            this.Command = command;
        }

        public int Id { get; private set; }
        public int Command { get; private set; }
        public string Name { get; private set; }
        public int RequiredSubConfirmations { get; private set; }
        public int TestTime { get; set; } = 1000;
        public bool IsTested { get; set; }
    }
}
