/*
 * Holds one item's name, unit price, quantity, revenue and five free string attributes as public
 * fields; as a struct, it is copied on assignment.
 */
using System;

namespace com.mobileapptracking
{
        public struct MATItem
        {
            public String name;
            public double unitPrice;      
            public int quantity;           
            public double revenue;  
            public String attribute1;    
            public String attribute2;    
            public String attribute3;    
            public String attribute4;    
            public String attribute5;  
        }
}
