/*
 * Exceptions thrown by CustomCameraManager. Each subclass fixes a CameraErrorType and a default
 * message, so callers can branch on the exception type or on ErrorType.
 */
using System;

namespace SolmeMex.Droid.CameraHelper
{
    public class CameraException : Exception
    {
        public CameraErrorType ErrorType { get; }

        public CameraException(CameraErrorType errorType, string message) : base(message)
        {
            ErrorType = errorType;
        }
    }

    public class CameraNotAvailableException : CameraException
    {
        public CameraNotAvailableException(string message = "Camera is not available")
            : base(CameraErrorType.CameraOpenError, message) { }
    }

    public class PermissionNotGrantedException : CameraException
    {
        /// <summary>
        /// A refused permission is reported as StorageError, even when the camera permission is the
        /// one that was refused.
        /// </summary>
        public PermissionNotGrantedException(string message = "Permissions not granted to access camera or storage")
            : base(CameraErrorType.StorageError, message) { }
    }

    public class CameraCancelledException : CameraException
    {
        public CameraCancelledException(string message = "The user has cancelled the operation")
            : base(CameraErrorType.CameraActivityError, message) { }
    }
}
