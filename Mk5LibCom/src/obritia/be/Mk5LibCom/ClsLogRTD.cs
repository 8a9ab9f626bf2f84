/*
 * Wraps an RTD function as a loggable item backed by its own SDO instance, which the constructor
 * builds from the controller's SDO definitions. There are two ways to read it.
 * ReadFromControllerAsync sends a direct UDP read and parses the reply. Alternatively,
 * AddToQuestion adds its sub-indices to a shared ReadSdoQuestions batch, and the matching
 * InterpreteAnswer overload parses the result later. Both InterpreteAnswer overloads reset the
 * field values before they parse the answer bytes into Sdo.
 */
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    public class ClsLogRTD : aClsLogStuff
    {
        public List<double> logValues = new List<double>();
        public ClsRTD RTD { get; private set; }

        public ClsSdo Sdo { get; private set; }
        public ushort N_SI { get; private set; }

        public ushort N_Loggable_Parameters { get; private set; }

        public ClsLogRTD(aClsController controller, ClsRTD rtd)
        {
            RTD = rtd;
            Text = RTD.DisplayName;
            // The SDO definition is looked up by the RTD's SdoIndex and SdoVersion and
            // instantiated at the RTD's Offset.
            Sdo = controller.Source.App.Dc5.SdoDefs[((aClsAppDefFunction)rtd).SdoIndex, ((aClsAppDefFunction)rtd).SdoVersion].CreateNewSdo(((aClsAppDefFunction)rtd).Offset, controller.Source, null, null, controller.Source.AppSettings.Cores.Tc5.Texts(controller.Source.TextType));
            // Every sub-index holds 4 bytes, so a 20-byte SDO gives N_SI = 5. Integer division
            // drops any leftover bytes.
            N_SI = (ushort)(Sdo.ToBytes().Length / 4);
            ToolTipText = Text + ":";
            N_Loggable_Parameters = 0;
            // Only fields with a Visual count as loggable, and each one adds one line with its
            // name to the tooltip.
            foreach (aClsField vField in Sdo.GetFields().Values)
            {
                if (vField.Visual != null)
                {
                    ToolTipText = ToolTipText + "\n  - " + ((aClsVis)vField.Visual).Name;
                    N_Loggable_Parameters++;
                }
            }
        }

        public async Task ReadFromControllerAsync(ushort extraOffset, Mk5UdpSender udpSender)
        {
            Mk5UdpMessage message = new Mk5UdpMessage();
            // The sequence number is post-incremented, so this message uses the current number and
            // the next request gets the following one.
            message.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber++, eACFunc.read, 0, N_SI, 0);
            for (byte sistIndex = 1; sistIndex <= N_SI; sistIndex++)
            {
                // Sub-indices 1 to N_SI are requested at the SDO index shifted by extraOffset. The
                // answer must be read with the same extraOffset.
                message.Add((ushort)(Sdo.IndexPlusOffset + extraOffset), sistIndex, 0, 0, 0, 0, 0);
            }
            Mk5UdpMessage answerMessage = await udpSender.SendReceiveDataAsync(message);
            this.InterpreteAnswer(answerMessage, extraOffset);
        }

        public void AddToQuestion(ReadSdoQuestions q)
        {
            for (byte sistIndex = 1; sistIndex <= N_SI; sistIndex++)
            {
                // No extraOffset is applied here, so answers to this batch must be read with the
                // default extraOffset of 0.
                q.AddQuestion(this.Sdo.IndexPlusOffset, sistIndex);
            }
        }

        public void InterpreteAnswer(ReadSdoAnswers answers, ushort extraOffset = 0)
        {
            // Fields are reset before parsing, so any field the parse does not set is left at its
            // reset value rather than at an earlier reading.
            this.SetFieldValues();
            MemoryStream answerMs = answers[(UInt16)(this.Sdo.IndexPlusOffset + extraOffset)];
            // The stream is rewound before parsing and disposed afterwards, so the entry in
            // answers cannot be parsed a second time.
            answerMs.Position = 0;
            Sdo.FromStream(answerMs);
            answerMs.Dispose();
        }

        public void InterpreteAnswer(Mk5UdpMessage message, ushort extraOffset = 0)
        {
            this.SetFieldValues();
            // Bytes from every record at the shifted index are joined in record order. If the
            // message or its records are null, parsing is skipped, but the fields stay reset.
            byte[] messageBytes = message?.Records?.Where(r => r.wIndex == this.Sdo.IndexPlusOffset+ extraOffset)?.SelectMany(r => r.byteValues)?.ToArray();
            if (messageBytes != null && messageBytes.Length > 0)
            {
                using (MemoryStream answerMs = new MemoryStream(messageBytes))
                {
                    Sdo.FromStream(answerMs);
                }
            }
        }

        private void SetFieldValues()
        {
            foreach (aClsField field in Sdo.GetFields().Values)
            {
                try
                {
                    // Single-list fields take the Nr of their first listing entry. Fields of type
                    // IFieldBc and IFieldFixed keep their value, and every other field becomes 0.
                    if (field is IFieldSl)
                    {
                        field.Value = ((IFieldSl)field).Listing[0].Nr;
                    }
                    else if (!(field is IFieldBc) && !(field is IFieldFixed))
                    {
                        field.Value = 0;
                    }
                }
                catch (Exception vMe)
                {
                    // An exception is caught per field, so one bad field does not stop the rest
                    // from being reset. The message box appears only when the
                    // "InterpreteAnswerExceptions" flag is set.
                    if (Core5Funcs.Mk5trukenDoosContains("InterpreteAnswerExceptions")) { MessageBox.Show(vMe.Message, "Field interpretation exception"); }
                }
            }
        }
    }
}
