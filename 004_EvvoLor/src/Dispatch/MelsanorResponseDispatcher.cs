/*
 * Prepares a finished response and hands it to the caller. Each DispatchResponse overload does the
 * same three steps in order: fill in missing error details with NormalizeErrorFields, call
 * PrettyPrintError on the response, then invoke the callback if one was given. The overloads
 * differ only in response type, so each callback receives its own typed response. Every overload
 * passes its response to NormalizeErrorFields as the base MelsanorResponse, so they all share one
 * set of error rules.
 */
using System;
using System.Runtime.Serialization.Json;
using EvvoLor.DataModel;
using Ionic.Zlib;

namespace EvvoLor.Dispatch
{
    public abstract class MelsanorResponseDispatcher
    {

        /// <summary>
        /// A null callback is allowed: the response is still normalized and printed, but nothing
        /// else is called.
        /// </summary>
        internal static void DispatchResponse(MelsanorResponse response, Action<MelsanorResponse> callback, string error = null)
        {
            // Normalizing first means PrettyPrintError works on the final error fields, including
            // any error string passed in here.
            NormalizeErrorFields(response, error);
            response.PrettyPrintError();
            if (callback != null)
            {
                callback(response);
            }
        }

        internal static void DispatchResponse<T>(MelsanorResponse<T> response, Action<MelsanorResponse<T>> callback, string error = null) where T : MelsanorObject, new()
        {
            NormalizeErrorFields(response, error);
            response.PrettyPrintError();
            if (callback != null)
            {
                callback(response);
            }
        }

        internal static void DispatchResponse<T>(MelsanorListResponse<T> response, Action<MelsanorListResponse<T>> callback, string error = null) where T : MelsanorObject, new()
        {
            NormalizeErrorFields(response, error);
            response.PrettyPrintError();
            if (callback != null)
            {
                callback(response);
            }
        }

        internal static void DispatchResponse<T>(MelsanorMultiCreateResponse<T> response, Action<MelsanorMultiCreateResponse<T>> callback, string error = null) where T : MelsanorObject, new()
        {
            NormalizeErrorFields(response, error);
            response.PrettyPrintError();
            if (callback != null)
            {
                callback(response);
            }
        }

        internal static void DispatchResponse<T>(MelsanorSynchronizeResponse<T> response, Action<MelsanorSynchronizeResponse<T>> callback, string error = null) where T : MelsanorObject, new()
        {
            NormalizeErrorFields(response, error);
            response.PrettyPrintError();
            if (callback != null)
            {
                callback(response);
            }
        }

        /// <summary>
        /// The steps run in order. For example, with error "timeout" and an exception set, the
        /// message stays "timeout", because the second check then sees a non-empty message.
        /// </summary>
        internal static void NormalizeErrorFields(MelsanorResponse response, string error)
        {
            // Normalize the error fields
            if (error != null)
            {
                // An empty but non-null error string also replaces the message, and the next check
                // may then overwrite it with the exception's message.
                response.ErrorMessage = error;
            }
            if (string.IsNullOrEmpty(response.ErrorMessage) && (response.ErrorException != null))
            {
                response.ErrorMessage = response.ErrorException.Message;
            }
            // A status other than None is left unchanged, even when an exception is present.
            if (response.Status == MelsanorResponseStatus.None && (response.ErrorException != null))
            {
                response.Status = MelsanorResponseStatus.Error;
            }
        }
    }
}
