/*
 * Pairs one controller's IP address string with its ReadSdoQuestions, both fixed at construction.
 * ReadSdoQuestionsMC compares the address to reject duplicate controllers and sends each
 * controller's question frames to it.
 */
namespace obritia.be.Mk5LibCom
{
    class ReadSdoQuestionsC
    {
        private string _IPAddress;
        private ReadSdoQuestions _ReadSdoQuestions;

        public ReadSdoQuestionsC(string IPAddressIN, ReadSdoQuestions ReadSdoQuestionsIN)
        {
            _IPAddress = IPAddressIN;
            _ReadSdoQuestions = ReadSdoQuestionsIN;
        } //end constructor

        public string GetIPAddress()
        {
            return _IPAddress;
        } //end method

        public ReadSdoQuestions GetReadSdoQuestions()
        {
            return _ReadSdoQuestions;
        } //end method
    } //end class
}
