/*
 * Keeps one shared list of identify requests, each pairing a name, a port and a byte command,
 * filled once by the static constructor, and checks whether received bytes begin with any of those
 * commands. Callers get the same list object through both the property and the getter, so any
 * change they make to it also changes what isRequest matches.
 */
using System;
using System.Collections.Generic;
namespace com.mt.Torretia.common.broadcasting
{
    public class BroadcastMessages : global::java.lang.Object
    {
        [global::IKVM.Attributes.Signature("Ljava/util/List<Lcom/mt/Torretia/common/broadcasting/BroadcastRequest;>;")]
        internal static global::java.util.List identifyRequests;

        static BroadcastMessages()
        {
            identifyRequests = new global::java.util.ArrayList();
            try
            {
                // getBytes with a charset name can throw UnsupportedEncodingException; it is only
                // printed, and then the list holds three entries instead of four, the others still
                // being added after it.
                identifyRequests.add(new global::com.mt.Torretia.common.broadcasting.BroadcastRequest("OBMEVAN", -1, global::java.lang.String.instancehelper_getBytes("IDENTIFY?", "US-ASCII")));
            }
            catch (global::java.io.UnsupportedEncodingException ex)
            {
                ex.printStackTrace();
            }
            // Commands are kept as raw byte arrays and compared byte for byte by isRequest.
            identifyRequests.add(new global::com.mt.Torretia.common.broadcasting.BroadcastRequest("WIZ", 50001, new byte[] { 77, 65, 255, 255, 255, 255, 255, 255, 13, 10, 80, 87, 32, 13, 10, 73, 77, 13, 10, 76, 73, 13, 10, 83, 77, 13, 10, 71, 87, 13, 10, 76, 80, 13, 10 }));
            identifyRequests.add(new global::com.mt.Torretia.common.broadcasting.BroadcastRequest("LANTRONIX", 30718, new byte[] { 0, 0, 0, 248 }));
            identifyRequests.add(new global::com.mt.Torretia.common.broadcasting.BroadcastRequest("DIGI", 2362, new byte[] { 68, 73, 71, 73, 0, 1, 0, 6, 255, 255, 255, 255, 255, 255 }));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BroadcastMessages()
        {
        }

        public static global::java.util.List IDENTIFY_REQUESTS
        {
            get
            {
                return identifyRequests;
            }
        }

        [global::IKVM.Attributes.Signature("()Ljava/util/List<Lcom/mt/Torretia/common/broadcasting/BroadcastRequest;>;")]
        public static global::java.util.List getIdentifyRequests()
        {
            return identifyRequests;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool isRequest(byte[] responce)
        {
            // Entries are tried in list order and the first match returns true; an empty list
            // returns false.
            global::java.util.Iterator iterator = identifyRequests.iterator();
            while (iterator.hasNext())
            {
                global::com.mt.Torretia.common.broadcasting.BroadcastRequest broadcastRequest = (global::com.mt.Torretia.common.broadcasting.BroadcastRequest)iterator.next();
                // The response is cut to the command length, so only its prefix is compared; if it
                // is shorter than the command, the copy stays shorter and Arrays.equals fails on
                // length. Example: a 4-byte command against a 10-byte response compares the first
                // 4 bytes; against a 2-byte response the result is false.
                int length = global::java.lang.Math.min(broadcastRequest.getCommand().Length, responce.Length);
                byte[] array = new byte[length];
                global::java.lang.System.arraycopy(responce, 0, array, 0, length);
                if (global::java.util.Arrays.equals(array, broadcastRequest.getCommand()))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
