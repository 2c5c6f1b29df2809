using System;

namespace Utilities.Log
{
    /// <summary>Severity of a log entry.</summary>
    public enum LogLevel { Information = 0, Warning = 1, Error = 2 }
}

namespace Utilities.Log.ErrorTypes
{
    /// <summary>Kinds of logged errors.</summary>
    public enum ErrorType { General = 0, Database = 1, Validation = 2 }
}

namespace Utilities.Log.WarningTypes
{
    /// <summary>Kinds of logged warnings.</summary>
    public enum WarningType { General = 0, Validation = 1 }
}

namespace Utilities.FileManager
{
    /// <summary>Kinds of file transfer.</summary>
    public enum TransferType { Download = 0, Upload = 1 }
}
