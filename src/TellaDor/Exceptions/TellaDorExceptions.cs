/*
 * Exception types: JALTALORException carries a numeric group and a text code whose combined key
 * has the same "group_error" form as the keys ErrorResolver builds, and a small family reports a
 * class or infraction id with a fixed message text.
 */
namespace TellaDor.Exceptions
{
    public class JALTALORException : System.Exception
    {
        public int group;
        public string code;

        /// <summary>
        /// The integer code is turned into text so both constructors feed the same FullErrorCode
        /// format.
        /// </summary>
        public JALTALORException(int group, int code, string message) : base(message)
        {
            this.group = group;
            this.code = code.ToString();
        }

        public JALTALORException(int group, string code, string message) : base(message)
        {
            this.group = group;
            this.code = code;
        }

        /// <summary>
        /// Group 20 with code "1" yields "20_1".
        /// </summary>
        public string FullErrorCode
        {
            get
            {
                return group.ToString() + "_" + code;
            }
        }

    }

    /// <summary>
    /// Message is overridden, so no message is passed to the base exception; the id is protected so
    /// subclasses can reuse it in their own text.
    /// </summary>
    public class ClassDefNotFoundException : System.Exception
    {
        protected string id;
        public ClassDefNotFoundException(string classId)
        {
            id = classId;
        }

        public override string Message
        {
            get
            {
                return "Clase [" + id + "] no encontrada o vacia";
            }
        }
    }

    /// <summary>
    /// Reuses the base id as the infraction id and replaces only the message, so it can still be
    /// caught as ClassDefNotFoundException.
    /// </summary>
    public class InfractionIdNotValidException : ClassDefNotFoundException
    {
     
        public InfractionIdNotValidException(string infractionId) : base(infractionId) { }
        

        public override string Message
        {
            get
            {
                return "Infraction Id [" + id + "] no valido";
            }
        }
    }

    public class DuplicatedExerciseInfractionException : ClassDefNotFoundException
    {
     
        public DuplicatedExerciseInfractionException(string infractionId) : base(infractionId) { }
        

        public override string Message
        {
            get
            {
                return "Infraction Id [" + id + "] ya esta definida";
            }
        }
    }

    public class InputActionException : JALTALORException
    {
        /// <summary>
        /// Always group 20, code 1 (FullErrorCode "20_1"), with the action name wrapped in a fixed
        /// explanation.
        /// </summary>
        public InputActionException(string message) : base(Group(), Code(), ExceptionMessage(message)) {}

        private static string ExceptionMessage(string actionName)
        {
            return "Action: " + actionName + " could not be found. Make sure the action is defined in Rewired and asigned to a map. Check spelling and whether the action is button or axis";
        }

        private static int Group()
        {
            return 20;
        }

        private static int Code()
        {
            return 1;
        }
    }
}
