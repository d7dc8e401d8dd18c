/*
 * Serves a local HTTP API. GET routes report the version, a challenge string and an encrypted
 * Steam id, and POST secure accepts a packet and dispatches it. A caller first fetches
 * secureParams and embeds that string in an envelope, then posts the envelope with its signature.
 * Secure splits the packet, checks it with the encrypter's Verify, checks the embedded instance id
 * and age, and routes on the envelope type to Ping, Info or one of the host's callbacks. Settings
 * and callbacks come from the Unity container through the constructor, while the encrypter, the
 * instance id and the Steam id cache are static and shared by every controller instance.
 */
using SOLROTIX.Client.Core;
using System;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Newtonsoft.Json;
using SOLROTIX.Client.Core.Dtos;
using SOLROTIX.SteamClient.Helper;

namespace SOLROTIX.Client.API
{
    public class MainController : ApiController
    {
        private readonly SolrotixClientApiSettings _settings;
        private readonly SolrotixApiCallbacks _callbacks;

        public MainController(SolrotixClientApiSettings settings, SolrotixApiCallbacks callbacks)
        {
            _settings = settings;
            _callbacks = callbacks;
        }
        
        [HttpGet]
        [Route("ping")]
        public string Ping()
        {
            return _settings.Version;
        }

        private static PacketEncrypter _packetEncrypter = new PacketEncrypter(Constants.SolrotixApiPublicKey);
        /// <summary>
        /// Fixed for the process lifetime, so secureParams issued before a restart fail
        /// CheckSecureParams afterwards.
        /// </summary>
        private static string _instanceId = Guid.NewGuid().ToString();

        [HttpGet]
        [Route("secureParams")]
        public string GetSecureParams()
        {
            // The result is the instance id, a colon, then the local time as yyyy-MM-ddTHH:mm:ss.
            return _instanceId + ":" + DateTime.Now.ToString("s");
        }

        /// <summary>
        /// Caches the last Steam id and its encrypted form, so Info encrypts again only when the id
        /// changes; both are read and written only under the lock on _packetEncrypter.
        /// </summary>
        private static string _lastSteamId = null;
        private static string _lastEncryptedSteamId = null;

        [HttpGet]
        [Route("info")]
        public object Info()
        {
            string steamId;
            // If the lookup fails, the error is logged and the id is treated as absent, so Info
            // still answers, with steamId null.
            try
            {
                steamId = new SteamHelper(Logger.Current).GetLastUsedGuid(_settings.SteamPath);
            }
            catch (Exception ex)
            {
                Logger.Current.Error("Get last Guid failed", ex);
                steamId = null;
            }

            // One request at a time updates the cache, so none reads an id before its encrypted
            // value is written.
            string encryptedSteamId;
            lock (_packetEncrypter)
            {
                // A null id repeated does nothing, and a change to null clears the cached
                // encrypted value.
                if (steamId != _lastSteamId)
                {
                    _lastSteamId = steamId;
                    _lastEncryptedSteamId = steamId != null ? _packetEncrypter.EncryptUtf8(steamId) : null;
                }
                encryptedSteamId = _lastEncryptedSteamId;
            }

            return new { 
                version = _settings.Version,
                steamId = encryptedSteamId,
            };
        }

        [HttpPost]
        [Route("secure")]
        public object Secure(SecureRequestDto secureRequest)
        {
            // The packet is payloadBase64:signatureBase64; a missing packet, any other token count
            // or an empty token gets an empty-string reply.
            var tokens = secureRequest.Packet?.Split(':');
            if (tokens == null || tokens.Length != 2 || string.IsNullOrEmpty(tokens[0]) || string.IsNullOrEmpty(tokens[1]))
            {
                Logger.Current.Error("Received incorrect packet, incorrect body");
                return string.Empty;
            }

            var payloadBase64Str = tokens[0];
            var signBase64Str = tokens[1];

            if (!_packetEncrypter.Verify(payloadBase64Str, signBase64Str))
            {
                Logger.Current.Error("Received incorrect packet, verification failed");
                return string.Empty;
            }

            // The payload is decoded as UTF-8 JSON only after Verify has accepted it.
            var envelopeJson = Encoding.UTF8.GetString(Convert.FromBase64String(payloadBase64Str));
            var envelope = JsonConvert.DeserializeObject<EnvelopeDto>(envelopeJson);
            if (!CheckSecureParams(envelope.SecureParams))
            {
                Logger.Current.Error("Received incorrect packet, secure params incorrect");
                return string.Empty;
            }

            // Types match exactly and case-sensitively; an unknown type falls through to the
            // empty-string reply.
            try
            {
                var type = envelope.Type;

                if (type == "LaunchAc")
                {
                    var launchRequest = JsonConvert.DeserializeObject<LaunchAcRequestDto>(envelope.PayloadJson);
                    return LaunchAc(launchRequest);
                }
                else if (type == "Ping")
                {
                    return Ping();
                }
                else if (type == "Info")
                {
                    return Info();
                }
                else if (type == "CheckContent")
                {
                    this.LogCall("CheckContent");

                    // A null payload becomes an empty request object, so the callback never
                    // receives null.
                    var checkContentRequest = JsonConvert.DeserializeObject<CheckContentRequestDto>(envelope.PayloadJson)
                        ?? new CheckContentRequestDto();
                    return _callbacks.CheckContent(checkContentRequest);
                }
                else if (type == "InstallContent")
                {
                    this.LogCall("InstallContent");

                    var request = JsonConvert.DeserializeObject<InstallContentRequestDto>(envelope.PayloadJson)
                        ?? new InstallContentRequestDto();
                    return _callbacks.InstallContent(request);
                }
                else if (type == "UploadCarLivery")
                {
                    this.LogCall("UploadCarLivery");

                    var request = JsonConvert.DeserializeObject<UploadCarLiveryRequestDto>(envelope.PayloadJson);
                    return _callbacks.UploadCarLivery(request);
                }
            }
            catch (Exception ex)
            {
                // Any exception from deserialising or from a callback becomes a 500 response whose
                // message comes from the inner exception when there is one.
                return CreateErrorResponse(ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Accepts only instanceId:time where the id matches this process and the time is at most
        /// five minutes old. For example, a value issued at 10:00:00 gives 5.0 minutes at 10:05:00
        /// and passes, but gives more than 5.0 at 10:05:01 and fails.
        /// </summary>
        bool CheckSecureParams(string secureParams)
        {
            if (string.IsNullOrEmpty(secureParams)) return false;

            // A limit of 2 keeps the colons inside the time together in tokens[1].
            var tokens = secureParams.Split(new[] { ':' }, 2);
            if (tokens.Length != 2) return false;
            if (tokens[0] != _instanceId) return false;

            if (!DateTime.TryParse(tokens[1], out DateTime dt)) return false;
            if (DateTime.Now.Subtract(dt).TotalMinutes > 5.0) return false;

            return true;
        }

        private LaunchAcResponseDto LaunchAc(LaunchAcRequestDto request)
        {
            Logger.Current.Info($"Received LaunchAc request, {JsonConvert.SerializeObject(request)}");

            return _callbacks.LaunchRequest(request);
        }

        /// <summary>
        /// Logs the request's Origin header values and user agent under the given call name.
        /// </summary>
        private void LogCall(string name)
        {
            var launcherOrigin = string.Join(", ", Request.Headers.GetValues("Origin"));
            var userAgent = Request.Headers.UserAgent;
            Logger.Current.Info($"API.{name} called from {launcherOrigin} [{userAgent}]");
        }

        /// <summary>
        /// Declared as object so that Web API sends this HttpResponseMessage as the response
        /// itself, with a JSON body holding only the message.
        /// </summary>
        private object CreateErrorResponse(Exception ex)
        {
            return new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError)
            {
                Content = new StringContent(
                    JsonConvert.SerializeObject(new { message = (ex.InnerException ?? ex).Message }),
                    Encoding.UTF8, "application/json")
            };
        }
    }
}
