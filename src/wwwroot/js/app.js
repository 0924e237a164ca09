// JavaScript functions the program calls through IJSRuntime.
(function () {
    const cultureKey = 'BlazorCulture';
    window.blazorCulture = {
        get: () => window.sessionStorage.getItem(cultureKey),
        set: (value) => window.sessionStorage.setItem(cultureKey, value)
    };

    window.scrollToTopSmooth = () => window.scrollTo({ top: 0, behavior: 'smooth' });

    // Elements marked data-toggle="tooltip" show their data-original-title as the browser's own tooltip.
    window.tooltipadd = () => {
        document.querySelectorAll('[data-toggle="tooltip"][data-original-title]').forEach(el => {
            if (!el.getAttribute('title')) el.setAttribute('title', el.getAttribute('data-original-title'));
        });
    };

    // Menu groups, header dropdowns, static tabs and the menu toggle, through one click handler on the document.
    let navReady = false;
    window.InitNav = () => {
        if (navReady) return true;
        navReady = true;
        document.addEventListener('click', e => {
            const t = e.target instanceof Element ? e.target : null;
            if (!t) return;
            const group = t.closest('.has-sub > a');
            if (group) {
                group.parentElement.classList.toggle('open');
                return;
            }
            const toggle = t.closest('[data-toggle="dropdown"]');
            document.querySelectorAll('.dropdown.show').forEach(d => {
                if (!toggle || !d.contains(toggle)) {
                    d.classList.remove('show');
                    d.querySelectorAll('.dropdown-menu').forEach(m => m.classList.remove('show'));
                }
            });
            if (toggle) {
                e.preventDefault();
                const drop = toggle.closest('.dropdown') || toggle.parentElement;
                const open = drop.classList.toggle('show');
                drop.querySelectorAll('.dropdown-menu').forEach(m => m.classList.toggle('show', open));
                return;
            }
            const tab = t.closest('[data-toggle="tab"]');
            if (tab) {
                e.preventDefault();
                const list = tab.closest('.nav') || tab.parentElement;
                list.querySelectorAll('.nav-link, .dropdown-item').forEach(a => a.classList.remove('active'));
                tab.classList.add('active');
                const id = tab.getAttribute('href');
                if (id && id.startsWith('#') && id.length > 1) {
                    const pane = document.getElementById(id.substring(1));
                    if (pane && pane.parentElement) {
                        Array.from(pane.parentElement.children).forEach(p => p.classList.remove('active', 'show'));
                        pane.classList.add('active', 'show');
                    }
                }
                return;
            }
            if (t.closest('.menu-toggle')) document.body.classList.toggle('menu-open');
        });
        return true;
    };

    window.InitDashboard = () => true;

    function base64ToBlob(base64, type) {
        const bin = atob(base64);
        const bytes = new Uint8Array(bin.length);
        for (let i = 0; i < bin.length; i++) bytes[i] = bin.charCodeAt(i);
        return new Blob([bytes], { type: type || 'application/octet-stream' });
    }

    function download(blob, fileName) {
        const url = URL.createObjectURL(blob);
        const a = document.createElement('a');
        a.href = url;
        a.download = fileName || 'download';
        document.body.appendChild(a);
        a.click();
        a.remove();
        setTimeout(() => URL.revokeObjectURL(url), 1000);
    }

    // FileUtils.SaveAs: (filename, base64).
    window.saveAsFile = (fileName, base64) => {
        download(base64ToBlob(base64, 'application/octet-stream'), fileName);
        return null;
    };

    // Seller reports: (base64, contentType, fileName); contentType arrives as a serialized MediaTypeHeaderValue.
    window.downloadFile = (base64, contentType, fileName) => {
        const type = typeof contentType === 'string' ? contentType
            : (contentType && (contentType.mediaType || contentType.MediaType)) || 'application/octet-stream';
        download(base64ToBlob(base64, type), fileName);
    };

    // Map without tiles: markers, tracks and pins drawn as SVG in #map, lat/lng scaled to the element's box.
    const map = { users: [], tracks: [], pins: [], tries: 0 };

    function pick(o, re) {
        if (!o || typeof o !== 'object') return undefined;
        for (const k of Object.keys(o)) {
            if (re.test(k) && o[k] !== null && o[k] !== '' && !isNaN(Number(o[k]))) return Number(o[k]);
        }
        return undefined;
    }

    function latLng(o) {
        if (Array.isArray(o) && o.length >= 2 && !isNaN(Number(o[0]))) return { lat: Number(o[1]), lng: Number(o[0]) };
        const lat = pick(o, /^(lat|latitude)$/i), lng = pick(o, /^(lng|lon|long|longitude)$/i);
        if (lat !== undefined && lng !== undefined) return { lat: lat, lng: lng };
        if (o && typeof o === 'object') {
            for (const v of Object.values(o)) {
                if (v && typeof v === 'object' && !Array.isArray(v)) {
                    const p = latLng(v);
                    if (p) return p;
                }
            }
        }
        return null;
    }

    function label(o) {
        if (!o || typeof o !== 'object') return '';
        for (const k of ['Name', 'name', 'FullName', 'fullName', 'ClientName', 'clientName', 'Title', 'title', 'Time', 'time']) {
            if (o[k]) return String(o[k]);
        }
        return '';
    }

    function points(list) {
        return (list || []).map(o => { const p = latLng(o); return p ? Object.assign(p, { label: label(o) }) : null; }).filter(p => p);
    }

    // A GPS layer is either a list of points or a list of objects each holding a list of points.
    function tracks(list) {
        list = Array.isArray(list) ? list : [list];
        const direct = points(list);
        if (direct.length) return [direct];
        const result = [];
        list.forEach(o => {
            if (!o || typeof o !== 'object') return;
            Object.values(o).forEach(v => {
                if (Array.isArray(v)) {
                    const p = points(v);
                    if (p.length) result.push(p);
                }
            });
        });
        return result;
    }

    const svgNs = 'http://www.w3.org/2000/svg';
    function svgEl(name, attrs, parent) {
        const el = document.createElementNS(svgNs, name);
        Object.keys(attrs).forEach(k => el.setAttribute(k, attrs[k]));
        if (parent) parent.appendChild(el);
        return el;
    }

    function draw() {
        const el = document.getElementById('map');
        if (!el) {
            if (map.tries++ < 100) setTimeout(draw, 100);
            return;
        }
        map.tries = 0;
        const w = el.clientWidth || 600, h = el.clientHeight || 400;
        const all = map.users.concat(map.pins).concat(...map.tracks);
        el.innerHTML = '';
        el.classList.add('plain-map');
        const svg = svgEl('svg', { width: '100%', height: '100%', viewBox: '0 0 ' + w + ' ' + h }, el);
        if (!all.length) return;
        let minLat = Math.min(...all.map(p => p.lat)), maxLat = Math.max(...all.map(p => p.lat));
        let minLng = Math.min(...all.map(p => p.lng)), maxLng = Math.max(...all.map(p => p.lng));
        const padLat = (maxLat - minLat) * 0.1 || 0.01, padLng = (maxLng - minLng) * 0.1 || 0.01;
        minLat -= padLat; maxLat += padLat; minLng -= padLng; maxLng += padLng;
        const x = p => (p.lng - minLng) / (maxLng - minLng) * w;
        const y = p => (maxLat - p.lat) / (maxLat - minLat) * h;
        map.tracks.forEach(t => svgEl('polyline', {
            class: 'map-track', fill: 'none', stroke: '#5a8dee', 'stroke-width': 3,
            points: t.map(p => x(p).toFixed(1) + ',' + y(p).toFixed(1)).join(' ')
        }, svg));
        const dot = (p, cls, color) => {
            const g = svgEl('g', { class: cls }, svg);
            svgEl('circle', { cx: x(p), cy: y(p), r: 6, fill: color, stroke: '#fff', 'stroke-width': 2 }, g);
            if (p.label) {
                svgEl('title', {}, g).textContent = p.label;
                svgEl('text', { x: x(p) + 9, y: y(p) + 4, 'font-size': 12 }, g).textContent = p.label;
            }
        };
        map.pins.forEach(p => dot(p, 'map-pin', '#ff5b5c'));
        map.users.forEach(p => dot(p, 'map-marker', '#39da8a'));
    }

    window.initMap = () => {
        map.users = []; map.tracks = []; map.pins = [];
        draw();
    };
    window.ReadMarkerts = (users) => { map.users = points(users); draw(); };
    window.AddMapLayers = (dailyGPS) => { map.tracks = tracks(dailyGPS || []); map.pins = []; draw(); };
    window.AddClientPins = (pins) => { map.pins = points(pins); draw(); };
})();
